/*
 * Reads one chapter row: "id" becomes the key, the "unlockStar" column becomes the unlock number,
 * and "icon" is kept as written. Numeric columns go through TryToIntOrZero, and other columns are
 * ignored.
 */
using System;
using DorraRo.Extension;

public class ChapterData : DataModel
{
    private int mChapterId;
    private int mChapterUnLockStartNum;
    private string mChapterIcon;

    public int ChapterId { get => mChapterId;}
    public int ChapterUnLockStartNum { get => mChapterUnLockStartNum;}
    public string ChapterIcon { get => mChapterIcon;}

    public override int GetKey()
    {
        return mChapterId;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        for(int i=0;i<param_name.Length;i++)
        {
            if(param_name[i].Equals("id"))
            {
                mChapterId = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("unlockStar"))
            {
                // The header is spelled "unlockStar", not like the property name.
                mChapterUnLockStartNum = param_values[i].TryToIntOrZero();
            }
            else if (param_name[i].Equals("icon"))
            {
                mChapterIcon = param_values[i];
            }
        }
    }

}
