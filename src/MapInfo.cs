/*
 * Singleton holding one MapData reference for shared access.
 */
using UnityEngine;
using DorraRo;
using QFramework;
/// <summary>
/// 地图初始化管理器
/// </summary>
public class MapInfo : Singleton<MapInfo>
{
    public MapData cls_MapData;

}
