/*
 * Lazily creates one cache of guide steps from the "AreaGuide" table, keyed by step id, and serves
 * a single step, the step that follows it, or the whole dictionary.
 */
using System.Collections.Generic;





public class AreaGuideDataControl
{

    private static AreaGuideDataControl _self;
    public static AreaGuideDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new AreaGuideDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, AreaGuideData> dic_AreaData;

    private void InitTxtData()//生成数据存储器，调用简单的分解数据成存储器静态方法，类型string[][]的参数结果是一个array的array
    {
        string[][] arr_data = MyTools.LoadTxt("AreaGuide");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AreaData = new Dictionary<int, AreaGuideData>();
        dic_AreaData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            AreaGuideData areaData = new AreaGuideData();
            areaData.ParseData(paramArray, valueArray);
            // Add throws if two rows share an id.
            dic_AreaData.Add(areaData.GetKey(), areaData);
        }
    }

    public AreaGuideData FnGetDataByChapterId(int id)
    {
        AreaGuideData data;
        if (dic_AreaData.TryGetValue(id,out data))
        {
            return data;
        }
        return null;
    }

    public AreaGuideData FnGetNextDataByChapterId(int id)
    {
        AreaGuideData data;
        // The next step is the one whose id is exactly one higher, e.g. 4 after 3; a gap in the
        // ids returns null.
        if (dic_AreaData.TryGetValue(id + 1, out data))
        {
            return data;
        }
        return null;
    }

    public Dictionary<int, AreaGuideData> FnGetAllData()
    {
        // Returns the cached dictionary itself, so changes a caller makes to it alter what every
        // later lookup sees.
        return dic_AreaData;
    }
}
