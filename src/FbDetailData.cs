/*
 * Parses one row of the "FbDetail" table into an id, the fbId it belongs to, a turn number, a
 * reward dictionary, a list of normal monster ids and a type and level pair. GetKey returns the
 * id.
 */
using DorraRo.Extension;
using System.Collections.Generic;
using System;

public class FbDetailData : DataModel
{
    private int int_Id;
    private int int_FBId;
    private int int_Turn;
    private Dictionary<int, int> dic_Reward;
    private int[] arr_monsters;
    private int int_FbType;
    private int int_FbLevel;

    public int Int_Id { get => int_Id; }
    public int Int_FBId { get => int_FBId; }
    public int Int_Turn { get => int_Turn; }
    /// <summary>
    /// Stays null when the table has no reward column.
    /// </summary>
    public Dictionary<int, int> Dic_Reward { get => dic_Reward; }
    public int[] Arr_monsters { get => arr_monsters; }
    public int Int_FbType { get => int_FbType; }
    public int Int_FbLevel { get => int_FbLevel;}

    public override int GetKey()
    {
        return Int_Id;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("fbId"))
            {
                int_FBId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("turn"))
            {
                int_Turn = ParseInt(param_values[i]);

            }
            else if (param_name[i].Equals("reward"))
            {
                // Rewards use "key,value|key,value", e.g. "1001,5|1002,2" gives {1001:5, 1002:2};
                // a repeated key keeps its first value.
                dic_Reward = ParseDicToInt(param_values[i]);
            }
            else if (param_name[i].Equals("normalMonsters"))
            {
                // Monster ids are separated by '|', e.g. "101|102|103" gives three ids.
                arr_monsters = ParseIntArray(param_values[i], '|');
            }
            else if (param_name[i].Equals("typeLevel"))
            {
                // typeLevel holds two numbers, e.g. "2|1" gives type 2 and level 1; any later
                // parts are ignored.
                int[] fbtype = ParseIntArray(param_values[i], '|');
                int_FbType = fbtype[0];
                int_FbLevel = fbtype[1];
            }
        }
    }
}
