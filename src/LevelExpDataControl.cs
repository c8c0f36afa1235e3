/*
 * Lazily loads the "LevelExp" table into one singleton dictionary keyed by level and returns the
 * row for a given level.
 */
using System.Collections.Generic;

public class LevelExpDataControl
{
    private static LevelExpDataControl _self;
    public static LevelExpDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new LevelExpDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, LevelExpData> dic_LevelExp;
    private void InitTxtData()//生成数据存储器，调用简单的分解数据成存储器静态方法，类型string[][]的参数结果是一个array的array
    {
        string[][] arr_data = MyTools.LoadTxt("LevelExp");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_LevelExp = new Dictionary<int, LevelExpData>();
        dic_LevelExp.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            LevelExpData levelExpData = new LevelExpData();
            levelExpData.ParseData(paramArray, valueArray);
            // A repeated level makes Add throw on the first Instance access.
            dic_LevelExp.Add(levelExpData.GetKey(), levelExpData);
        }
    }

    public LevelExpData FnGetLevelDataByLv(int lv)
    {
        if (dic_LevelExp.ContainsKey(lv))
        {
            return dic_LevelExp[lv];
        }
        // A level missing from the table is logged as an error and yields null.
        MyDebug.LogError("Error id:" + lv);
        return null;
    }
}
