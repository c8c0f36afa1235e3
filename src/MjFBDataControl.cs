/*
 * Loads the "Fb" table once, on first access to Insance, into a dictionary of MjFBData keyed by
 * id. Lookups by chapter and level scan every row.
 */
using System.Collections.Generic;

public class MjFBDataControl
{
    static MjFBDataControl _self;
    public static MjFBDataControl Insance
    {
        get
        {
            if (_self == null)
            {
                _self = new MjFBDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, MjFBData> dic_AllFBData;

    /// <summary>
    /// 读取表格
    /// </summary>
    private void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Fb");
        string[] _header_name = _arrStr[0];
        dic_AllFBData = new Dictionary<int, MjFBData>();
        dic_AllFBData.Clear();
        // Row 0 holds the headers and row 1 is skipped; data starts at row 2.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            MjFBData _fbData = new MjFBData();
            _fbData.ParseData(_header_name, iStr_Row);
            // Add throws on a repeated id, so each data row needs its own id.
            dic_AllFBData.Add(_fbData.GetKey(), _fbData);
        }
    }

    public Dictionary<int, MjFBData> FnGetAllData()
    {
        return dic_AllFBData;
    }

    public int FnGetDifficult(int chapter, int level)
    {
        foreach (MjFBData item in dic_AllFBData.Values)
        {
            if (item.Chapter == chapter && item.Level_Id == level)
            {
                // Returns the level column minus one, so a stored 3 gives 2; when no row matches
                // the result is 0, the same as for a stored 1.
                return item.Difficulty - 1;
            }
        }
        return 0;
    }

    public MjFBData FnGetAsset(int chapter, int level)
    {
        foreach (MjFBData item in dic_AllFBData.Values)
        {
            if (item.Chapter == chapter && item.Level_Id == level)
            {
                return item;
            }
        }
        return null;
    }
}
