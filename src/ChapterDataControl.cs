/*
 * Lazily loads every row of the "Chapter" table into one singleton dictionary keyed by chapter id
 * and answers lookups from it.
 */
using System.Collections.Generic;

public class ChapterDataControl
{
    private static ChapterDataControl _self;
    public static ChapterDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new ChapterDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, ChapterData> dic_ChapterData;

    private void InitTxtData()//生成数据存储器，调用简单的分解数据成存储器静态方法，类型string[][]的参数结果是一个array的array
    {
        string[][] arr_data = MyTools.LoadTxt("Chapter");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_ChapterData = new Dictionary<int, ChapterData>();
        dic_ChapterData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            ChapterData chapterData = new ChapterData();
            chapterData.ParseData(paramArray, valueArray);
            // A repeated chapter id makes Add throw and breaks the first Instance access.
            dic_ChapterData.Add(chapterData.GetKey(), chapterData);
        }
    }

    public ChapterData FnGetDataByChapterId(int id)
    {
        // Unknown ids return null.
        if (dic_ChapterData.ContainsKey(id))
        {
            return dic_ChapterData[id];
        }
        return null;
    }

    public Dictionary<int, ChapterData> FnGetAllChapterData()
    {
        // Hands out the cached dictionary itself, not a copy, so edits made by callers persist.
        return dic_ChapterData;
    }
}
