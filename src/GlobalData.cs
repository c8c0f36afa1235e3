/*
 * Holds one row of the "Global" table: an int id used as the key, with its value kept as the raw
 * string, which GlobalDataControl splits when asked.
 */
using System;
public class GlobalData : DataModel
{
    private int int_Id;
    private string str_value;

    public int Int_Id { get => int_Id; }
    public string Str_value { get => str_value; }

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
            else if (param_name[i].Equals("strValue"))
            {
                str_value = param_values[i];
            }
        }
    }
}
