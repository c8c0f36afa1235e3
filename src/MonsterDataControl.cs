/*
 * Loads the "Monster" table on the first read of Instance and keeps it in a dictionary of
 * MonsterData by id. FnGetDataById then looks rows up by key.
 */
using System.Collections.Generic;
/// <summary>
/// 怪物数据类
/// </summary>
public class MonsterDataControl
{
    static  MonsterDataControl _self;
    public  static MonsterDataControl Instance
    {
        get
        {
            if (_self== null)
            {
                _self = new MonsterDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, MonsterData> dic_AllMonsterData;

    /// <summary>
    /// 读取表格
    /// </summary>
    private void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Monster");
        string[] _header_name = _arrStr[0];
        dic_AllMonsterData = new Dictionary<int, MonsterData>();
        dic_AllMonsterData.Clear();
        // Row 0 gives the headers, row 1 is skipped and data begins at row 2; Add throws if two
        // rows share an id.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            MonsterData _monsterData = new MonsterData();
            _monsterData.ParseData(_header_name, iStr_Row);
            dic_AllMonsterData.Add(_monsterData.GetKey(), _monsterData);
        }
    }

    /// <summary>
    /// 根据Id获取怪物数据
    /// </summary>
    public MonsterData FnGetDataById(int id)
    {
        // An unknown id returns null without logging, unlike the lookups of the other table
        // controls.
        if (dic_AllMonsterData.ContainsKey(id))
        {
            return dic_AllMonsterData[id];
        }
        return null;
    }
}
