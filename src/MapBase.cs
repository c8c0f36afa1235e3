/*
 * Plain data holder with the shared fields of a map.
 */
using UnityEngine;

public class MapBase
{

    public GameObject Obj_MyObj;
    public Transform Tr_MyTran;
    public MapData Cls_MapData;
    public Const.MapType Enum_MapType;
    public MapMono Cls_MapMono;
}
