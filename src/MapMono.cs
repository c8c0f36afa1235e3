/*
 * Prepares a loaded map object: Init links it to its Map, finds the Scene/Floor child and bakes
 * navigation there, and Start strips animators and unloads unused assets. Helper routines can also
 * switch off shadows and probes on child renderers, and merge scene meshes into static batches
 * grouped by material under a single CombineMesh root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
public class MapMono : MonoBehaviour
{
    private MeshRenderer[] arr_mesh_renders;
    private SkinnedMeshRenderer[] arr_skinmesh_renders;
    private Animator[] arr_animators;
    /// <summary>
    /// Groups GameObjects by shared material; it is rebuilt on each FnStaticMesh call.
    /// </summary>
    private Dictionary<Material, List<GameObject>> dic_combine;
    private GameObject obj_meshRoot;

    public Map Cls_Map;
    public BreakNavigation cls_BreakNavigation;
    // Start is called before the first frame update
    void Start()
    {
        FnClrenSomething();
        MyDebug.Log("地图初始化");

    }
    public void Init(Map map)
    {
        // The map must have a Scene child holding a Floor child, since the second Find is called
        // on the first one's result; a Floor without BreakNavigation just skips the bake.
        Cls_Map = map;
        //获取到烘焙组件
        Transform floor = Cls_Map.Tr_MyTran.Find("Scene").Find("Floor");

        cls_BreakNavigation = floor.GetComponent<BreakNavigation>();
        MyDebug.Log(floor.name + "获取到了Floor");

        if (cls_BreakNavigation != null)
        {
            cls_BreakNavigation.FnBreakNavigation();
        }
    }

    /// <summary>
    /// 清理
    /// </summary>
    private void FnClrenSomething()
    {
        FnClrenAnimator();
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// 设置光影
    /// </summary>
    void FnClrenLightingShadow()
    {
        // Only active children are found, since GetComponentsInChildren skips inactive ones by
        // default; each renderer loses shadow casting, shadow receiving, and light and reflection
        // probes.
        arr_mesh_renders = transform.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < arr_mesh_renders.Length; i++)
        {
            arr_mesh_renders[i].shadowCastingMode = ShadowCastingMode.Off;
            arr_mesh_renders[i].receiveShadows = false;
            arr_mesh_renders[i].lightProbeUsage = LightProbeUsage.Off;
            arr_mesh_renders[i].reflectionProbeUsage = ReflectionProbeUsage.Off;
        }
        arr_skinmesh_renders = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < arr_skinmesh_renders.Length; i++)
        {
            arr_skinmesh_renders[i].shadowCastingMode = ShadowCastingMode.Off;
            arr_skinmesh_renders[i].receiveShadows = false;
            arr_skinmesh_renders[i].lightProbeUsage = LightProbeUsage.Off;
            arr_skinmesh_renders[i].reflectionProbeUsage = ReflectionProbeUsage.Off;
        }
    }
    /// <summary>
    /// 清理动画机制
    /// </summary>
    void FnClrenAnimator()
    {
        arr_animators = transform.GetComponentsInChildren<Animator>();
        for (int i = 0; i < arr_animators.Length; i++)
        {
            // An Animator without a controller is destroyed; the rest stop updating while off
            // screen.
            if (arr_animators[i].runtimeAnimatorController == null)
            {
                Destroy(arr_animators[i]);
            }
            else
            {
                arr_animators[i].cullingMode = AnimatorCullingMode.CullCompletely;
            }
        }
    }
    /// <summary>
    /// 静态物体合批
    /// </summary>
    void FnStaticMesh()
    {
        // FindObjectsOfType covers every active MeshRenderer in the loaded scenes, not only this
        // map. Renderers whose parent is named Floor stay separate.
        MeshRenderer[] meshRenderers = FindObjectsOfType<MeshRenderer>();
        dic_combine = new Dictionary<Material, List<GameObject>>();
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            // Root renderers have no parent and are always grouped; only direct children of an
            // object named Floor are skipped.
            if (meshRenderers[i].transform.parent == null || meshRenderers[i].transform.parent.name != "Floor")
            {
                Add2CombineList(meshRenderers[i]);
            }
        }

        int groupIndex = 0;
        // Example: renderers using materials A, A and B form two groups, so Combine runs twice
        // under the same root.
        foreach (var item in dic_combine)
        {
            groupIndex++;
            FnCreateStaticMesh(item.Value, groupIndex);
        }
    }

    /// <summary>
    /// 创建合并模型
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="index"></param>
    private void FnCreateStaticMesh(List<GameObject> objs, int index)
    {
        // The root is created once, parented to this map, and reused by every group.
        if (obj_meshRoot == null)
        {
            obj_meshRoot = new GameObject("CombineMesh");
            obj_meshRoot.transform.parent = transform;
        }
        GameObject[] gameObjList = new GameObject[objs.Count];
        for (int i = 0; i < objs.Count; i++)
        {
            gameObjList[i] = objs[i];
        }
        // StaticBatchingUtility.Combine merges the listed objects' meshes into static batches
        // under the given root, after which they cannot move independently.
        StaticBatchingUtility.Combine(gameObjList, obj_meshRoot);
    }

    private void Add2CombineList(MeshRenderer mr)
    {
        if (!dic_combine.ContainsKey(mr.sharedMaterial))
        {
            dic_combine.Add(mr.sharedMaterial, new List<GameObject>());
        }
        dic_combine[mr.sharedMaterial].Add(mr.gameObject);
    }
}
