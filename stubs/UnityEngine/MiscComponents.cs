// Stand-in for Unity engine components outside the UI (AudioSource, Animator, ParticleSystem, renderers, Camera,
// StaticBatchingUtility, UnityEngine.Rendering, UnityEngine.AI NavMeshSurface): plain working replacement, called
// members only. Nothing is drawn, heard or baked; each keeps what it was asked so that it can be read back.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop, m_Mute;
        float mTime;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        /// <summary>Until Stop, or the clip's end when it does not loop.</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isActiveAndEnabled) Debug.LogWarning("Can not play a disabled audio source");
            mTime = 0;
            isPlaying = m_Clip != null && isActiveAndEnabled;
        }
        public void Stop() { isPlaying = false; }
        void OnDisable() { Stop(); }
        void Update()
        {
            if (!isPlaying) return;
            mTime += Time.unscaledDeltaTime;
            float len = m_Clip == null ? 0 : m_Clip.length;
            if (mTime < len) return;
            if (!m_Loop || m_Clip == null) Stop();
            else if (len > 0) mTime %= len;
        }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullCompletely = 2 }

    public abstract class RuntimeAnimatorController : Object { }

    /// <summary>Plays nothing; culling mode and enabled are kept as set. No controller is ever set here (nothing
    /// sets one), so runtimeAnimatorController is null, as for an Animator without one.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] AnimatorCullingMode m_CullingMode;
        public RuntimeAnimatorController runtimeAnimatorController { get; }
        public AnimatorCullingMode cullingMode { get { return m_CullingMode; } set { m_CullingMode = value; } }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            ParticleSystem mSystem;
            internal MainModule(ParticleSystem system) { mSystem = system; }
            public MinMaxGradient startColor { get { return mSystem.m_StartColor; } set { mSystem.m_StartColor = value; } }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        [SerializeField] ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [SerializeField] bool m_ReceiveShadows = true;
        [SerializeField] LightProbeUsage m_LightProbeUsage = LightProbeUsage.BlendProbes;
        [SerializeField] ReflectionProbeUsage m_ReflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        public ShadowCastingMode shadowCastingMode { get { return m_CastShadows; } set { m_CastShadows = value; } }
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
        public LightProbeUsage lightProbeUsage { get { return m_LightProbeUsage; } set { m_LightProbeUsage = value; } }
        public ReflectionProbeUsage reflectionProbeUsage { get { return m_ReflectionProbeUsage; } set { m_ReflectionProbeUsage = value; } }
        /// <summary>Set by StaticBatchingUtility.Combine.</summary>
        public bool isPartOfStaticBatch { get; internal set; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public static class StaticBatchingUtility
    {
        /// <summary>Marks the renderer of each object as batched (nothing is merged).</summary>
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
            foreach (GameObject go in gos)
            {
                Renderer r = go.GetComponent<Renderer>();
                if (r != null) r.isPartOfStaticBatch = true;
            }
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60;
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum LightProbeUsage { Off, BlendProbes }
    public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine.AI
{
    /// <summary>Bakes nothing; each BuildNavMesh / RemoveData call is kept in calls, in order.</summary>
    public class NavMeshSurface : MonoBehaviour
    {
        [NonSerialized] public List<string> calls = new List<string>();
        public void BuildNavMesh() { calls.Add("BuildNavMesh"); }
        public void RemoveData() { calls.Add("RemoveData"); }
    }
}
