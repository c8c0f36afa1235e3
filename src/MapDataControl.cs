/*
 * Lazily loads all "Map" rows into one singleton dictionary keyed by id and returns the row for an
 * id, or null.
 */
using System.Collections.Generic;

public class MapDataControl 
{
    private static MapDataControl _self;
    public static MapDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new MapDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, MapData> dic_AllMapData;
    private void InitTxtData()//生成数据存储器，调用简单的分解数据成存储器静态方法，类型string[][]的参数结果是一个array的array
    {
        string[][] arr_data = MyTools.LoadTxt("Map");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AllMapData = new Dictionary<int, MapData>();
        dic_AllMapData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            MapData mapData = new MapData();
            mapData.ParseData(paramArray, valueArray);
            // Add throws if two rows share an id, which breaks the first Instance access.
            dic_AllMapData.Add(mapData.GetKey(), mapData);
        }
    }

    public MapData FnGetDataById(int id)
    {
        // Unknown ids return null without logging.
        if (dic_AllMapData.ContainsKey(id))
        {
            return dic_AllMapData[id];
        }
        return null;
    }
}
