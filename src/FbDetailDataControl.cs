/*
 * Lazily loads every "FbDetail" row into one singleton dictionary keyed by id and serves lookups
 * from it.
 */
using System.Collections.Generic;

public class FbDetailDataControl
{
    private static FbDetailDataControl _self;

    public static FbDetailDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new FbDetailDataControl();
                // The table is read once, on the first Instance access.
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, FbDetailData> dic_AllFbDetailData;
    private void InitTxtData()
    {
        string[][] arr_data = MyTools.LoadTxt("FbDetail");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AllFbDetailData = new Dictionary<int, FbDetailData>();
        dic_AllFbDetailData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            FbDetailData fbDetailData = new FbDetailData();
            fbDetailData.ParseData(paramArray, valueArray);
            // A duplicate id makes Add throw.
            dic_AllFbDetailData.Add(fbDetailData.GetKey(), fbDetailData);
        }
    }

    public FbDetailData FnGetDataById(int id)
    {
        // Unknown ids give null.
        if (dic_AllFbDetailData.ContainsKey(id))
        {
            return dic_AllFbDetailData[id];
        }
        return null;
    }
}
