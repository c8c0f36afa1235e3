/*
 * Builds and clears the baked navigation data of a NavMeshSurface on the same object, either on
 * request from callers or once on enable when the flag is set.
 */
using UnityEngine;
using UnityEngine.AI;
public class BreakNavigation : MonoBehaviour
{

    [HideInInspector]
    public NavMeshSurface surface;//拿到烘焙组件
    public bool B_IsUseEditor;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        if (B_IsUseEditor)
        {
            // The old data is cleared first. On a first enable, surface is still unset, so this
            // removal does nothing.
            FnRemoveNavigation();
            FnBreakNavigation();
            B_IsUseEditor = false;
        }
    }
    /// <summary>
    /// 创建导航烘焙
    /// </summary>
    public void FnBreakNavigation()
    {
        surface = GetComponent<NavMeshSurface>();
        if (surface != null)
        {
            MyDebug.Log("寻路导航创建");
            surface.BuildNavMesh();
        }
    }
    /// <summary>
    /// 移除导航烘焙
    /// </summary>
    public void FnRemoveNavigation()
    {
        if (surface != null)
        {
            MyDebug.Log("清除寻路导航数据");
            surface.RemoveData();
        }
    }
}
