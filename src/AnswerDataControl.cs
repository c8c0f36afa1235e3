/*
 * Lazily builds one cached singleton holding every row of the "Answer" table, keyed by each row's
 * id, and answers lookups and a row count from it.
 */
using System.Collections.Generic;

public class AnswerDataControl
{
    private static AnswerDataControl _self;
    public static AnswerDataControl Instance//单例模式
    {
        get
        {
            if (_self == null)
            {
                _self = new AnswerDataControl();
                // Loading happens inside the first Instance access, so every lookup through
                // Instance sees a filled table.
                _self.InitTxtData();
            }
            return _self;
        }
    }

    private Dictionary<int, AnswerData> dic_AllAnswerData;
    private void InitTxtData()//生成数据存储器，调用简单的分解数据成存储器静态方法，类型string[][]的参数结果是一个array的array
    {
        string[][] arr_data = MyTools.LoadTxt("Answer");
        string[] paramArray = arr_data[0];//第0行是参数数组
        dic_AllAnswerData = new Dictionary<int, AnswerData>();
        dic_AllAnswerData.Clear();

        for (int i = 2; i < arr_data.Length; i++)//第2行才是真正的数据，第0行是参数，第1个是备注，备注不要
        {
            string[] valueArray = arr_data[i];
            AnswerData answerData = new AnswerData();
            answerData.ParseData(paramArray, valueArray);
            // Add throws on a repeated id, so every data row needs a distinct id.
            dic_AllAnswerData.Add(answerData.GetKey(), answerData);
        }
        
    }

    public AnswerData FnGetDataById(int id)
    {
        // A missing id gives null rather than throwing.
        if (dic_AllAnswerData.ContainsKey(id))
        {
            return dic_AllAnswerData[id];
        }
        return null;
    }

    public int IntCount
    {
        get
        {
            return dic_AllAnswerData.Count;
        }
    }
}
