/// <summary>
/// Npc对话数据类
/// </summary>
public class TalkData : DataModel
{
    int int_Id;//id
    /// <summary>
    /// The missionId column fills this; TalkDataControl gathers all rows with the same task id.
    /// </summary>
    int int_TaskId;//对话任务Id
    /// <summary>
    /// Filled from the state column; TalkDataControl keeps only rows whose state equals the one
    /// asked for.
    /// </summary>
    int int_TaskState;
    int int_TalkNpcId;//对话Npc
    int int_IconPosition;//对话人位置
    string str_TalkDes;//对话内容

    public int Int_Id
    {
        get
        {
            return int_Id;
        }
    }

    public int Int_TaskId
    {
        get
        {
            return int_TaskId;
        }
    }

    public int Int_TaskState
    {
        get
        {
            return int_TaskState;
        }
    }

    public int Int_TalkNpcId
    {
        get
        {
            return int_TalkNpcId;
        }
    }

    public int Int_IconPosition
    {
        get
        {
            return int_IconPosition;
        }
    }

    public string Str_TalkDes
    {
        get
        {
            return str_TalkDes;
        }
    }

    /// <summary>
    /// TalkDataControl keys its dictionary by this id and sorts a task's lines by it.
    /// </summary>
    public override int GetKey()
    {
        return Int_Id;
    }

    /// <summary>
    /// Headers are matched exactly: id, missionId for the task, state, iconPosition, and talking
    /// for the text. Columns may come in any order, and unknown headers are skipped.
    /// </summary>
    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("missionId"))
            {
                int_TaskId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("state"))
            {
                int_TaskState = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("NpcId"))
            {
            }
            else if (param_name[i].Equals("iconPosition"))
            {
                int_IconPosition = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("talking"))
            {
                str_TalkDes = param_values[i];
            }
        }
    }
}
