/// <summary>
/// 角色数值数据类
/// </summary>
public class PropertyData : DataModel
{
    int int_Id;//id
    int int_HP;//血量
    int int_Atk;//攻击力
    float flt_Speed;//速度

    public int Int_Id
    {
        get
        {
            return int_Id;
        }
    }

    public int Int_HP
    {
        get
        {
            return int_HP;
        }
    }

    public int Int_Atk
    {
        get
        {
            return int_Atk;
        }
    }

    public float Flt_Speed
    {
        get
        {
            return flt_Speed;
        }
    }

    /// <summary>
    /// PropertyDataControl keys its dictionary by this id, so every Property row needs a distinct
    /// one.
    /// </summary>
    public override int GetKey()
    {
        return int_Id;
    }

    /// <summary>
    /// Header names are matched exactly against id, hp, atk and speed. Columns may come in any
    /// order, other headers are ignored, and a missing column leaves its field at 0.
    /// </summary>
    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("hp"))
            {
                int_HP = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("atk"))
            {
                int_Atk = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("speed"))
            {
                // Speed alone goes through ParseFloat, so it may hold a fraction; the other three
                // values are integers.
                flt_Speed = ParseFloat(param_values[i]);
            }
        }
    }
}
