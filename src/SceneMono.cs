/*
 * On start, removes animators that have no controller and makes the rest cull fully off screen. It
 * then merges scene meshes into static batches by material under one CombineMesh root, and asks
 * Unity to unload unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
///<summary>
/// 场景组件
///</summary>
public class SceneMono : MonoBehaviour
{
    MeshRenderer[] mesh_renders;
    SkinnedMeshRenderer[] skinmesh_renders;
    Animator[] animators;
    Dictionary<Material, List<GameObject>> combineList;
    GameObject meshRoot;
    // Start is called before the first frame update
    void Start()
    {
        FnClrenSomething();
    }

    void FnClrenSomething()
    {
        animators = transform.GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i].runtimeAnimatorController == null)
            {
                Destroy(animators[i]);
            }
            else
            {
                animators[i].cullingMode = AnimatorCullingMode.CullCompletely;
            }
        }
        FnStaticMesh();
        Resources.UnloadUnusedAssets();
    }

    void FnStaticMesh()
    {
        // Covers every active MeshRenderer in the loaded scenes, not only children. Renderers
        // whose parent is named Floor are skipped.
        MeshRenderer[] meshRenderers = FindObjectsOfType<MeshRenderer>();
        combineList = new Dictionary<Material, List<GameObject>>();
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            // Parentless renderers are always grouped; direct children of any object named Floor
            // are left unbatched.
            if (meshRenderers[i].transform.parent == null || meshRenderers[i].transform.parent.name != "Floor")
            {
                Add2CombineList(meshRenderers[i]);
            }
        }

        int groupIndex = 0;
        // Each material group becomes one Combine call, so two materials mean two calls sharing
        // one root.
        foreach (var item in combineList)
        {
            groupIndex++;
            CreateStaticMesh(item.Value, groupIndex);
        }
    }

    private void CreateStaticMesh(List<GameObject> objs, int index)
    {
        // The root is created for the first group and parented here, so it goes with this scene
        // object.
        if (meshRoot == null)
        {
            meshRoot = new GameObject("CombineMesh");
            meshRoot.transform.parent = transform;
        }
        GameObject[] gameObjList = new GameObject[objs.Count];
        for (int i = 0; i < objs.Count; i++)
        {
            gameObjList[i] = objs[i];
        }
        // Combined objects become static batches and cannot be moved on their own afterwards.
        StaticBatchingUtility.Combine(gameObjList, meshRoot);
    }

    private void Add2CombineList(MeshRenderer mr)
    {
        // A material's list is created on its first renderer; later renderers append to it.
        if (!combineList.ContainsKey(mr.sharedMaterial))
        {
            combineList.Add(mr.sharedMaterial, new List<GameObject>());
        }
        combineList[mr.sharedMaterial].Add(mr.gameObject);
    }
}
