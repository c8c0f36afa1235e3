/// <summary>
/// Holds one row of the "Mission" table read by TaskDataControl. ParseData pairs each header name
/// with the cell at the same index and fills the matching field. Number columns are parsed with
/// ParseInt, and text columns are kept as they are. The properties only read the fields back, and
/// GetKey returns the id that keys the table dictionary. Headers must match exactly, any column
/// order works, and unknown headers are skipped.
/// </summary>
public class TaskData : DataModel
{
    int int_Id;//任务Id
    int int_NextTaskId;//下一个任务
    int int_EndNpcId;//结束Npc
    string str_TaskTitle;//任务名称
    string str_TaskStarExplain;//获取条件描述
    string str_TaskEnterExolain;//完成条件描述
    string str_TaskDes;//完成任务描述
    int int_TaskType;//任务类型
    int int_TaskAction;//任务触发类型
    int int_TaskTargeId;//触发Id

    public int Int_Id
    {
        get
        {
            return int_Id;
        }
    }

    public int Int_NextTaskId
    {
        get
        {
            return int_NextTaskId;
        }
    }

    public int Int_EndNpcId
    {
        get
        {
            return int_EndNpcId;
        }
    }

    public string Str_TaskTitle
    {
        get
        {
            return str_TaskTitle;
        }
    }

    public string Str_TaskStarExplain
    {
        get
        {
            return str_TaskStarExplain;
        }
    }

    public string Str_TaskEnterExolain
    {
        get
        {
            return str_TaskEnterExolain;
        }
    }

    public string Str_TaskDes
    {
        get
        {
            return str_TaskDes;
        }
    }

    public int Int_TaskAction
    {
        get
        {
            return int_TaskAction;
        }
    }

    public int Int_TaskTargeId
    {
        get
        {
            return int_TaskTargeId;
        }
    }

    public int Int_TaskType
    {
        get
        {
            return int_TaskType;
        }
    }

    public override int GetKey()
    {
        return int_Id;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("nextID"))
            {
                // nextID is kept only as a number, and it stays 0 when the column is absent.
                int_NextTaskId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("endNpc"))
            {
                // endNpc is stored as a plain number; nothing here checks it against another
                // table.
                int_EndNpcId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("questTitle"))
            {
                str_TaskTitle = param_values[i];
            }
            else if (param_name[i].Equals("receiveQuest"))
            {
                // Header names differ from field names here: receiveQuest fills
                // str_TaskStarExplain, conditionDes fills str_TaskEnterExolain and questDes fills
                // str_TaskDes.
                str_TaskStarExplain = param_values[i];
            }
            else if (param_name[i].Equals("conditionDes"))
            {
                str_TaskEnterExolain = param_values[i];
            }
            else if (param_name[i].Equals("questDes"))
            {
                str_TaskDes = param_values[i];
            }
            else if (param_name[i].Equals("type"))
            {
                // The type column fills int_TaskType, while questType below fills int_TaskAction
                // and questTarget fills int_TaskTargeId.
                int_TaskType = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("questType"))
            {
                int_TaskAction = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("questTarget"))
            {
                int_TaskTargeId = ParseInt(param_values[i]);
            }
        }
    }
}
