/// <summary>
/// 资源数据类
/// </summary>
public class ResourceData : DataModel
{

    int int_Id;//id
    string str_assName;//资源包名称
    string str_resourceName;//资源文件名称

    public int Int_Id
    {
        get { return int_Id; }
    }

    public string Str_assName
    {
        get { return str_assName; }
    }

    public string Str_resourceName
    {
        get { return str_resourceName; }
    }

    /// <summary>
    /// ResourceDataControl keys its dictionary by this id.
    /// </summary>
    public override int GetKey()
    {
        return int_Id;
    }

    /// <summary>
    /// Matches headers exactly: id fills int_Id, assetBundleName fills str_assName and assetName
    /// fills str_resourceName. Other columns are ignored, and a missing one leaves its field at its
    /// default.
    /// </summary>
    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("assetBundleName"))
            {
                // Both names are stored as the raw cell text.
                str_assName = param_values[i];
            }
            else if (param_name[i].Equals("assetName"))
            {
                str_resourceName = param_values[i];
            }
        }
    }
}
