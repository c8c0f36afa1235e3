/*
 * Parses one row of the "Fb" table into an id, a name, a type, a difficulty and an exp reward.
 * GetKey returns the id, so the loader can index rows by it. Column names it does not match are
 * ignored.
 */
using System;

public class FBData : DataModel
{
    private int int_Id;
    private string str_Name;
    private int int_Type;
    private int int_Difficulty;
    private int int_ResourceId;
    private int int_AwardExp;
    public int Int_Id { get => int_Id; }
    public string Str_Name { get => str_Name; }
    public int Int_Type { get => int_Type; }
    public int Int_Difficulty { get => int_Difficulty; }
    public int Int_ResourceId { get => int_ResourceId; }
    public int Int_AwardExp { get => int_AwardExp; }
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
                // Numeric cells go through ParseInt, so "null" gives int.MinValue and unparseable
                // text is logged and read as 0.
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("fbName"))
            {
                str_Name = param_values[i];
            }
            else if (param_name[i].Equals("fbType"))
            {
                int_Type = ParseInt(param_values[i]);

            }
            else if (param_name[i].Equals("fbDifficulty"))
            {
                int_Difficulty = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("fbResource"))
            {
                
            }
            else if (param_name[i].Equals("exp"))
            {
                int_AwardExp = ParseInt(param_values[i]);
            }
        }
    }
}
