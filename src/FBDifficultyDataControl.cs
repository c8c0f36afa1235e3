/*
 * Lazily loads all "FbDifficulty" rows into one singleton dictionary keyed by id. It then answers
 * single lookups by id, or linear scans that collect every row matching the given fields. Each
 * scan builds a new list, which is empty when nothing matches.
 */
using System.Collections.Generic;

public class FBDifficultyDataControl
{
    private static FBDifficultyDataControl _self;
    public static FBDifficultyDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new FBDifficultyDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, FBDifficultyData> dic_AllFBDifficultyData;

    private void InitTxtData()
    {
        string[][] arr_data = MyTools.LoadTxt("FbDifficulty");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AllFBDifficultyData = new Dictionary<int, FBDifficultyData>();
        dic_AllFBDifficultyData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            FBDifficultyData fbDData = new FBDifficultyData();
            fbDData.ParseData(paramArray, valueArray);
            // Add throws on a repeated id during the first Instance access.
            dic_AllFBDifficultyData.Add(fbDData.GetKey(), fbDData);
        }
    }

    public FBDifficultyData FnGetDataById(int id)
    {
        if (dic_AllFBDifficultyData.ContainsKey(id))
        {
            return dic_AllFBDifficultyData[id];
        }
        return null;
    }

    /// <summary>
    /// A row must match all three fields; e.g. (1, 2, 3) keeps only rows whose Int_type is 1,
    /// Int_Level is 2 and Int_gameLevel is 3.
    /// </summary>
    public List<FBDifficultyData> FnGetDataListByType(int _type,int _level,int _gamelevel)
    {
        List<FBDifficultyData> datas = new List<FBDifficultyData>();
        // Every row is visited, and the result order follows Dictionary enumeration, which the
        // type does not guarantee.
        foreach (var item in dic_AllFBDifficultyData)
        {
            if (item.Value.Int_type == _type && item.Value.Int_Level == _level && item.Value.Int_gameLevel == _gamelevel)
            {
                datas.Add(item.Value);
            }
        }
        return datas;
    }

    /// <summary>
    /// Filters by Int_type alone.
    /// </summary>
    public List<FBDifficultyData> FnGetDataListByGameType(int type)
    {
        List<FBDifficultyData> datas = new List<FBDifficultyData>();
        foreach (var item in dic_AllFBDifficultyData)
        {
            if (item.Value.Int_type == type)
            {
                datas.Add(item.Value);
            }
        }
        return datas;
    }

    /// <summary>
    /// Same as FnGetDataListByType without the game-level test.
    /// </summary>
    public List<FBDifficultyData> FnGetDataListByTypeAndLevel(int _type,int difficultLevel)
    {
        List<FBDifficultyData> datas = new List<FBDifficultyData>();
        foreach (var item in dic_AllFBDifficultyData)
        {
            if (item.Value.Int_type == _type && item.Value.Int_Level == difficultLevel)
            {
                datas.Add(item.Value);
            }
        }
        return datas;
    }
}
