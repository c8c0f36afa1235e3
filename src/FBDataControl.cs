/*
 * Lazily builds one singleton dictionary of "Fb" table rows keyed by id and returns a row by id.
 */
using System.Collections.Generic;

public class FBDataControl
{
    private static FBDataControl _self;
    public static FBDataControl Insance
    {
        get
        {
            if (_self == null)
            {
                _self = new FBDataControl();
                // The table is read once, inside the first access to Insance.
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, FBData> dic_AllFBData;

    private void InitTxtData()
    {
        string[][] arr_data = MyTools.LoadTxt("Fb");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AllFBData = new Dictionary<int, FBData>();
        dic_AllFBData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            FBData fbData = new FBData();
            fbData.ParseData(paramArray, valueArray);
            // A duplicate id makes Add throw during that first access.
            dic_AllFBData.Add(fbData.GetKey(), fbData);
        }
    }

    public FBData FnGetDataById(int id)
    {
        // Unknown ids return null.
        if (dic_AllFBData.ContainsKey(id))
        {
            return dic_AllFBData[id];
        }
        return null;
    }

}
