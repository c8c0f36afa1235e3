/*
 * Holds one row of the "Fb" table read by MjFBDataControl. ParseData walks the header names
 * alongside the row's cells and stores each recognised column in its field. The properties only
 * read the fields back, and GetKey hands the id to the table dictionary.
 */
using DorraRo.Extension;

public class MjFBData : DataModel
{
    int id;
    int level_Id;
    int chapter;
    int missionNum;
    string subjectId;
    int difficulty;
    string detailedAnswer;
    string tips;

    public int Id { get { return id; } }
    public int Level_Id { get { return level_Id; } }
    public int Chapter { get { return chapter; } }
    public int MissionNum { get { return missionNum; } }
    public string SubjectId { get { return subjectId; } }
    public int Difficulty { get { return difficulty; } }
    public string DetailedAnswerAsset { get { return detailedAnswer; } }
    public string Tips { get { return tips; } }

    public override int GetKey()
    {
        return id;
    }

    /// <summary>
    /// Columns match by exact, case-sensitive header name in any order; unknown headers are
    /// skipped, and a missing one leaves its field at 0 or null. The row needs at least as many
    /// cells as there are headers, or indexing throws.
    /// </summary>
    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                id = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("levelId"))
            {
                level_Id = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("chapter"))
            {
                chapter = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("missionNum"))
            {
                missionNum = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("subjectId"))
            {
                subjectId = param_values[i];
            }
            else if (param_name[i].Equals("level"))
            {
                // The level column, not levelId, is what fills difficulty.
                difficulty = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("detailedAnswer"))
            {
                detailedAnswer = param_values[i];
            }
            else if (param_name[i].Equals("tips"))
            {
                tips = param_values[i];
            }
        }
    }
}
