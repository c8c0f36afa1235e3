/*
 * Loads the "Pet" table the first time Instance is read and keeps each PetData in a dictionary by
 * id. It then serves lookups by id or by type and evolution value.
 */
using System.Collections.Generic;

public class PetDataControl
{
    static PetDataControl _self;
    public static PetDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new PetDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, PetData> dic_AllPetData;
    void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Pet");
        string[] _header_name = _arrStr[0];
        dic_AllPetData = new Dictionary<int, PetData>();
        dic_AllPetData.Clear();
        // Starts at row 2 because row 0 holds the headers and row 1 is skipped; a repeated id
        // makes Add throw.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            PetData _petData = new PetData();
            _petData.ParseData(_header_name, iStr_Row);
            dic_AllPetData.Add(_petData.GetKey(), _petData);
        }
    }

    public PetData FnGetPetDataByKey(int key)
    {
        if (dic_AllPetData.ContainsKey(key))
        {
            return dic_AllPetData[key];
        }
        MyDebug.LogError("Error id:" + key);
        return null;
    }

    /// <summary>
    /// 根据种类和进化值查找对应的宠物数据
    /// </summary>
    public PetData FnGetPetDataByTypeAndEvo(int type,int evo)
    {
        // Returns the first row whose type and qualityLevel both match, in dictionary enumeration
        // order, or null when none does.
        foreach(KeyValuePair<int,PetData> k in dic_AllPetData)
        {
            if (k.Value.Int_type == type && k.Value.Int_qualityLevel == evo)
            {
                return k.Value;
            }
        }
        return null;
    }
}
