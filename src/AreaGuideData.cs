/*
 * Holds one step of an on-screen guide as read from a table row. ParseData matches each header
 * name exactly and stores the value at the same index, turning numeric columns into ints through
 * TryToIntOrZero and keeping path, text and condition columns as raw strings. GetKey returns the
 * id, which the guide loader uses as the dictionary key and for finding the next step as id + 1.
 * Columns not named here are skipped, and a field whose column is absent keeps its default of 0 or
 * null.
 */
using System;
using DorraRo.Extension;





public class AreaGuideData:DataModel
{
    private int id;
    private int maskAlpha;
    private int maskEnable;
	private string hollowOutPath;
	private int hollowOutClick;
	private int fingerType;
	private int guiderPos;
	private string guideContent;
	private string beGuidedPath1;
	private string beGuidedPath2;
	private int nextStepType;
	private string nextCondition;
    private int guideContentPos;
	private string note;

    /// <summary>
    /// Read-only views; the values change only through ParseData.
    /// </summary>
    public int Id { get => id;}
    public int MaskAlpha { get => maskAlpha;}
    public int MaskEnable { get => maskEnable;}
    public string HollowOutPath { get => hollowOutPath;}
    public int HollowOutClick { get => hollowOutClick;}
    public int FingerType { get => fingerType; }
    public int GuiderPos { get => guiderPos;}
    public string GuideContent { get => guideContent;}
    public string BeGuidedPath1 { get => beGuidedPath1;}
    public string BeGuidedPath2 { get => beGuidedPath2;}
    public int NextStepType { get => nextStepType;}
    public string NextCondition { get => nextCondition;}
    public string Note { get => note;}
    public int GuideContentPos { get => guideContentPos;}

    public override int GetKey()
    {
        return Id;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        // Each name's value is read at the same index, so the value row must be at least as long
        // as the header row.
        for (int i=0;i<param_name.Length;i++)
        {
            if(param_name[i].Equals("id"))
            {
                id = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("maskAlpha"))
            {
                maskAlpha = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("maskEnable"))
            {
                maskEnable = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("hollowOutPath"))
            {
                hollowOutPath = param_values[i];
            }
            else if (param_name[i].Equals("hollowOutClick"))
            {
                hollowOutClick = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("fingerType"))
            {
                fingerType = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("guiderPos"))
            {
                guiderPos = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("guideContent"))
            {
                guideContent = param_values[i];
            }
            else if (param_name[i].Equals("beGuidedPath1"))
            {
                beGuidedPath1 = param_values[i];
            }
            else if (param_name[i].Equals("beGuidedPath2"))
            {
                beGuidedPath2 = param_values[i];
            }
            else if (param_name[i].Equals("nextStepType"))
            {
                nextStepType = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("nextCondition"))
            {
                nextCondition = param_values[i];
            }
            else if (param_name[i].Equals("Note"))
            {
                // Header matching is case-sensitive, so only a column named exactly "Note" fills
                // this field, unlike the camel-case names used for the other columns.
                note = param_values[i];
            }
            else if (param_name[i].Equals("guideContentPos"))
            {
                guideContentPos = param_values[i].TryToIntOrZero();
            }
        }
    }
}
