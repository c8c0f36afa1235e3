/*
 * Loads the "Talk" table on the first read of Instance into a dictionary of TalkData by id.
 * Lookups either fetch one row by id or scan every row for a task id. FnGetListTalkByIdAndState
 * builds on the task scan, keeps rows with the given state and sorts them by id. Every list lookup
 * returns null, not an empty list, when nothing matches.
 */
using System.Collections.Generic;
/// <summary>
/// NPc对话数据类
/// </summary>
public class TalkDataControl
{
    static TalkDataControl _self;
    public static TalkDataControl Instance
    {
        get
        {
            if(_self == null)
            {
                _self = new TalkDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, TalkData> dic_AllNpcTalkData;
    void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Talk");
        string[] _header_name = _arrStr[0];
        dic_AllNpcTalkData = new Dictionary<int, TalkData>();
        dic_AllNpcTalkData.Clear();
        // Row 0 is the header row, row 1 is skipped and data begins at row 2; a repeated id makes
        // Add throw.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            TalkData _talkData = new TalkData();
            _talkData.ParseData(_header_name, iStr_Row);
            dic_AllNpcTalkData.Add(_talkData.GetKey(), _talkData);
        }
    }

    public TalkData FnGetNpcTalkDataByKey(int key)
    {
        if (dic_AllNpcTalkData.ContainsKey(key))
        {
            return dic_AllNpcTalkData[key];
        }
        MyDebug.LogError("Error id:" + key);
        return null;
    }

    /// <summary>
    /// 根据任务Id获取对话列表
    /// </summary>
    public List<TalkData> FnGetListTalkByTaskId(int id)
    {
        List<TalkData> list_Talk = new List<TalkData>();
        foreach (KeyValuePair<int,TalkData> k in dic_AllNpcTalkData)
        {
            if(k.Value.Int_TaskId == id)
            {
                list_Talk.Add(k.Value);
            }
        }
        // Rows here come in dictionary enumeration order, not sorted by id.
        if (list_Talk.Count>0)
        {
            return list_Talk;
        }
        else
        {
            MyDebug.Log("该任务下没有对话内容" + id);
            return null;
        }

    }

    /// <summary>
    /// 根据任务Id和任务状态获取对话列表
    /// </summary>
    /// <param name="id"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public List<TalkData> FnGetListTalkByIdAndState(int id,int state)
    {
        List<TalkData> listTemp = FnGetListTalkByTaskId(id);
        List<TalkData> result = new List<TalkData>();
        if(listTemp!= null)
        {
            for (int i = 0; i < listTemp.Count; i++)
            {
                if (listTemp[i].Int_TaskState == state)
                {
                    result.Add(listTemp[i]);
                }
            }
        }
        if(result.Count>0)
        {
            // Sorts by ascending id because the scan order is not defined: ids 7, 3 and 5 come
            // back as 3, 5, 7.
            result.Sort(delegate (TalkData x, TalkData y) { int i = x.Int_Id, j = y.Int_Id; if (i != j) return i.CompareTo(j); else return 0; });
            return result;
        }
        return null;
    }
}
