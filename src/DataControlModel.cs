/*
 * QFramework singleton base for table caches; FnGetDataByKey reads Dic_AllData and returns null
 * for unknown keys.
 */
using QFramework;
using System.Collections.Generic;

public class DataControlModel:Singleton<DataControlModel>
{
    protected Dictionary<int, DataModel> Dic_AllData;

    public virtual void InitTxtData(string path)
    {
    }

    public virtual DataModel FnGetDataByKey(int key)
    {
        if (Dic_AllData.ContainsKey(key))
        {
            return Dic_AllData[key];
        }
        return null;
    }
}
