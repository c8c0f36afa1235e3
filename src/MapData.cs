/*
 * Parses one map row: the id becomes the key, the name is kept as text, and mapResource is read as
 * an int resource id through ParseInt. Unknown columns are ignored.
 */
using System;

/// <summary>
/// 地图数据
/// </summary>
public class MapData:DataModel
{
    private int int_Id;
    private string str_Name;
    private int int_ResourceId;

    public int Int_Id { get => int_Id; }
    public string Str_Name { get => str_Name; }
    public int Int_ResourceId { get => int_ResourceId; }

    public override int GetKey()
    {
        return int_Id;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        for(int i=0;i<param_name.Length;i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("name"))
            {
                str_Name = param_values[i];
            }
            else if (param_name[i].Equals("mapResource"))
            {
                int_ResourceId = ParseInt(param_values[i]);
            }
        }
    }
}
