/// <summary>
/// 怪物数据类
/// </summary>
public class MonsterData : DataModel
{

    int int_Id;//id
    string str_Name;//名称
    int int_Type;//类型
    int int_Level;//等级
    int int_PropertyId;//关联数值Id
    int int_IconId;//图标Id

    public int Int_Id
    {
        get { return int_Id; }
    }

    public string Str_Name
    {
        get { return str_Name; }
    }

    public int Int_Type
    {
        get { return int_Type; }
    }

    public int Int_Level
    {
        get { return int_Level; }
    }

    public int Int_PropertyId
    {
        get { return int_PropertyId; }
    }

    public int Int_IconId
    {
        get { return int_IconId; }
    }

    /// <summary>
    /// MonsterDataControl uses this as the dictionary key, so each Monster row needs its own id.
    /// </summary>
    public override int GetKey()
    {
        return int_Id;
    }

    /// <summary>
    /// Matches each header name exactly to a field, in any column order: id, name, type, level,
    /// property and icon. Other headers are ignored, and a missing one leaves its field at its
    /// default. ParseInt comes from DataModel.
    /// </summary>
    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("name"))
            {
                // The name is kept as the raw cell text.
                str_Name = param_values[i];
            }
            else if (param_name[i].Equals("type"))
            {
                int_Type = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("level"))
            {
                int_Level = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("property"))
            {
                // The header is property, not propertyId, and it fills int_PropertyId.
                int_PropertyId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("icon"))
            {
                int_IconId = ParseInt(param_values[i]);
            }
        }
    }
}
