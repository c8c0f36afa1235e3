/*
 * Parses one row of the "FbDifficulty" table into an id, a type, a level, a subject type and
 * subject id pair, a game level and a coefficient, all through ParseInt. GetKey returns the id.
 * FBDifficultyDataControl filters these rows by type, level and game level.
 */
using DorraRo.Extension;
using System;

public class FBDifficultyData : DataModel
{
    private int int_Id;
    private int int_type;
    private int int_Level;
    private int int_SubjectType;
    private int int_SubjectId;
    private int int_gameLevel;
    private int int_Coe;

    public int Int_Id { get => int_Id; }
    public int Int_Level { get => int_Level; }
    public int Int_type { get => int_type; }
    public int Int_Coe { get => int_Coe; }
    public int Int_gameLevel { get => int_gameLevel;}
    public int Int_SubjectType { get => int_SubjectType;}
    public int Int_SubjectId { get => int_SubjectId;}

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
            else if (param_name[i].Equals("type"))
            {
                int_type = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("level"))
            {
                int_Level = ParseInt(param_values[i]);

            }
            else if (param_name[i].Equals("subjectId"))
            {
                // The subjectId cell holds two numbers split by '|', e.g. "3|15" gives subject
                // type 3 and subject id 15; only the first two parts are read.
                int[] subjectId = ParseIntArray(param_values[i], '|');
                int_SubjectType = subjectId[0];
                int_SubjectId = subjectId[1];
            }
            else if (param_name[i].Equals("gameLevel"))
            {
                int_gameLevel = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("unitCoefficient"))
            {
                // The unitCoefficient cell is read as a whole int.
                int_Coe = ParseInt(param_values[i]);
            }
        }
    }
}
