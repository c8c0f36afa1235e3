/*
 * Loads the "Property" table on the first read of Instance into a dictionary of PropertyData keyed
 * by id. FnGetPropertyDataByKey returns a row, or logs the missing id and returns null.
 */
using System.Collections.Generic;
/// <summary>
/// 角色数值数据类
/// </summary>
public class PropertyDataControl
{
    static PropertyDataControl _self;
    public static PropertyDataControl Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new PropertyDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, PropertyData> dic_AllPropertyData;

    /// <summary>
    /// 读取表格
    /// </summary>
    private void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Property");
        string[] _header_name = _arrStr[0];
        dic_AllPropertyData = new Dictionary<int, PropertyData>();
        dic_AllPropertyData.Clear();
        // Skips row 0, the headers, and row 1, and reads data from row 2; Add throws when two rows
        // share an id.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            PropertyData _propertyData = new PropertyData();
            _propertyData.ParseData(_header_name, iStr_Row);
            dic_AllPropertyData.Add(_propertyData.GetKey(), _propertyData);
        }
    }

    public PropertyData FnGetPropertyDataByKey(int key)
    {
        if (dic_AllPropertyData.ContainsKey(key) )
        {
            return dic_AllPropertyData[key];
        }
        MyDebug.LogError("Error id:" + key);
        return null;
    }
}
