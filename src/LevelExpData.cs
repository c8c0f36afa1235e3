/*
 * Parses one level row: the "id" column is the level and also the key, and role and pet experience
 * are read through ParseInt.
 */
using System;

public class LevelExpData : DataModel
{
    private int int_level;
    private int int_roleExp;
    private int int_petExp;

    public int Int_level { get => int_level; }
    public int Int_roleExp { get => int_roleExp; }
    public int Int_petExp { get => int_petExp; }

    public override int GetKey()
    {
        return int_level;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                // The key comes from the column named "id" and is stored as the level.
                int_level = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("roleExp"))
            {
                int_roleExp = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("petExp"))
            {
                int_petExp = ParseInt(param_values[i]);
            }
        }
    }
}
