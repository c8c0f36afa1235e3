/*
 * Loads the "Resource" table on the first read of Instance into a dictionary of ResourceData by
 * id. FnGetDataById returns a row, or logs the id and returns null.
 */
using System.Collections.Generic;

/// <summary>
/// 资源表格控制类
/// </summary>
public class ResourceDataControl
{
    static ResourceDataControl _self;
    public static ResourceDataControl Instance
    {
        get
        {
            if(_self == null)
            {
                _self = new ResourceDataControl();
                _self.InitTxtData();
            }
            return _self;
        }
    }

    Dictionary<int, ResourceData> dic_AllResource;

    /// <summary>
    /// 读取表格
    /// </summary>
    private void InitTxtData()
    {
        string[][] _arrStr = MyTools.LoadTxt("Resource");
        string[] _header_name = _arrStr[0];
        dic_AllResource = new Dictionary<int, ResourceData>();
        dic_AllResource.Clear();
        // Row 0 supplies the headers, row 1 is skipped and data starts at row 2; a repeated id
        // makes Add throw.
        for (int i = 2; i < _arrStr.Length; i++)
        {
            string[] iStr_Row = _arrStr[i];
            ResourceData _resData = new ResourceData();
            _resData.ParseData(_header_name, iStr_Row);
            dic_AllResource.Add(_resData.GetKey(), _resData);
        }
    }

    public ResourceData FnGetDataById(int id)
    {
        if (dic_AllResource.ContainsKey(id))
        {
            return dic_AllResource[id];
        }
        MyDebug.LogError("Error id:" + id);
        return null;
    }
}
