/*
 * Loads the "Mission" table on the first read of Instance into a dictionary of TaskData keyed by
 * id. FnGetPetDataByKey returns the task with a given id, or logs the id and returns null.
 */
using System.Collections.Generic;

public class TaskDataControl
{
    static TaskDataControl _self;
    public static TaskDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new TaskDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, TaskData> dic_AllTaskData;
    /// <summary>
    /// 读取表格
    /// </summary>
    void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Mission");
        string[] _header_name = _arrStr[0];
        dic_AllTaskData = new Dictionary<int, TaskData>();
        dic_AllTaskData.Clear();
        // Row 0 holds the headers, row 1 is skipped and data starts at row 2; Add throws when two
        // rows share an id.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            TaskData _taskData = new TaskData();
            _taskData.ParseData(_header_name, iStr_Row);
            dic_AllTaskData.Add(_taskData.GetKey(), _taskData);
        }
    }

    public TaskData FnGetPetDataByKey(int key)
    {
        if (dic_AllTaskData.ContainsKey(key))
        {
            return dic_AllTaskData[key];
        }
        MyDebug.LogError("Error id:" + key);
        return null;
    }
}
