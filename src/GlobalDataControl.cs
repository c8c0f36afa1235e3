/*
 * Lazily loads the "Global" table into one singleton dictionary keyed by id. It then serves the
 * raw string values, plus a helper that splits a value into floats.
 */
using System.Collections.Generic;

using UnityEngine;
using DorraRo.Extension;

public class GlobalDataControl
{
    private static GlobalDataControl _self;
    public static GlobalDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new GlobalDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, GlobalData> dic_AllGlobalData;

    private void InitTxtData()
    {
        string[][] arr_data = MyTools.LoadTxt("Global");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AllGlobalData = new Dictionary<int, GlobalData>();
        dic_AllGlobalData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            GlobalData globalData = new GlobalData();
            globalData.ParseData(paramArray, valueArray);
            dic_AllGlobalData.Add(globalData.GetKey(), globalData);
        }
    }

    public GlobalData FnGetDataById(int id)
    {
        GlobalData data;
        if(dic_AllGlobalData.TryGetValue(id, out data))
        {
            return data;
        }
        // Unlike the other lookups here, a missing id is also logged as an error.
        MyDebug.LogError("错误id" + id);
        return null;
    }

    public string GetValueById(int id)
    {
        GlobalData data= FnGetDataById(id);
        if(data!=null)
        {
            return data.Str_value;
        }

        // Null when the id is missing, so callers must check before using the value.
        return null;
    } 

    /// <summary>
    /// The value is split on '|' to pick the segment at index, and that segment is split on
    /// splitChar into floats appended to outData; a count of 0 accepts any length. E.g. "1,2|3,4,5"
    /// with index 1, ',' and count 3 adds 3, 4 and 5 and returns true; with count 2 it adds nothing
    /// and returns false.
    /// </summary>
    public bool GetFloatValueBySplit(int id,int index,char splitChar,List<float> outData,int count=0)
    {
        string value = GetValueById(id);
        // The ?. turns a missing value into null, which the next test turns into false.
        string[] allValue = value?.Split('|');
        if(allValue!=null&&index<allValue.Length)
        {
            string[] singleData = allValue[index].Split(splitChar);
            if(singleData.Length==count||count==0)
            {
                for(int i=0;i<singleData.Length;i++)
                {
                    outData.Add(singleData[i].TryToFloatOrZero());
                }
                return true;
            }
        }
        return false;
    }
}
