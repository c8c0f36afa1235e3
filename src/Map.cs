/*
 * Wraps one map's root object. InitGos must run before Init, which reads the MapMono on that
 * object, and cleanup destroys the object and removes its baked navigation.
 */
using UnityEngine;
using UnityEngine.AI;
public class Map : MapBase
{
    public void InitGos(GameObject obj)
    {
        Obj_MyObj = obj;
        Tr_MyTran = Obj_MyObj.transform;

    }

    public void Init(MapData data)
    {
        Cls_MapMono = Obj_MyObj.GetComponent<MapMono>();
        Cls_MapMono.Init(this);
        Cls_MapData = data;
    }

    /// <summary>
    /// 清理地图信息
    /// </summary>
    public void FnClrenMapInfo()
    {
        MyTools.FnDestoryObjGo(Obj_MyObj);
        if (Cls_MapMono.cls_BreakNavigation != null)
        {
            Cls_MapMono.cls_BreakNavigation.FnRemoveNavigation();
        }
    }
}
