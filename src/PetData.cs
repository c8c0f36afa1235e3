/*
 * Holds one row of the "Pet" table read by PetDataControl. ParseData pairs each header name with
 * the cell at the same index and fills the matching field. Integer columns go through ParseInt,
 * and the levelUpProperty and evolutionProperty cells go through ParseDicToInt into
 * integer-to-integer dictionaries. Text columns are kept as they are. The properties only read the
 * fields back, and GetKey returns the id used as the dictionary key.
 */
using System.Collections.Generic;

public class PetData : DataModel
{
    int int_id;
    int int_type;
    string str_name;
    /// <summary>
    /// Filled from the qualityLevel column; PetDataControl compares it with the evo argument when
    /// it searches by type and evolution.
    /// </summary>
    int int_qualityLevel;
    int int_quality;
    string str_des;
    int int_propertyId;
    /// <summary>
    /// Left null when the row has no levelUpProperty column; the same holds for dic_evoUpProperty
    /// and evolutionProperty.
    /// </summary>
    Dictionary<int, int> dic_levelUpProperty;
    Dictionary<int, int> dic_evoUpProperty;
    int int_iconId;
    int int_modelId;
    string str_veolution;

    public int Int_id
    {
        get
        {
            return int_id;
        }
    }

    public string Str_name
    {
        get
        {
            return str_name;
        }
    }

    public int Int_qualityLevel
    {
        get
        {
            return int_qualityLevel;
        }
    }

    public int Int_quality
    {
        get
        {
            return int_quality;
        }
    }

    public string Str_des
    {
        get
        {
            return str_des;
        }
    }

    public int Int_propertyId
    {
        get
        {
            return int_propertyId;
        }
    }

    public Dictionary<int, int> Dic_levelUpProperty
    {
        get
        {
            return dic_levelUpProperty;
        }
    }

    public Dictionary<int, int> Dic_evoUpProperty
    {
        get
        {
            return dic_evoUpProperty;
        }
    }

    public int Int_iconId
    {
        get
        {
            return int_iconId;
        }
    }

    public int Int_modelId
    {
        get
        {
            return int_modelId;
        }
    }

    public string Str_veolution
    {
        get
        {
            return str_veolution;
        }
    }

    public int Int_type
    {
        get
        {
            return int_type;
        }
    }

    public override int GetKey()
    {
        return Int_id;
    }

    /// <summary>
    /// Headers match exactly and case-sensitively, so modelID must keep its capital ID. Column
    /// order does not matter, and unknown headers are skipped.
    /// </summary>
    public override void ParseData(string[] param_name, string[] param_values)
    {
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("name"))
            {
                str_name = param_values[i];
            }
            else if (param_name[i].Equals("type"))
            {
                // The type column is what PetDataControl matches against its type argument.
                int_type = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("qualityLevel"))
            {
                int_qualityLevel = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("describe"))
            {
                // The describe column fills str_des and the evolution column fills str_veolution,
                // both as raw text.
                str_des = param_values[i];
            }
            else if (param_name[i].Equals("property"))
            {
                int_propertyId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("levelUpProperty"))
            {
                dic_levelUpProperty = ParseDicToInt(param_values[i]);

            }
            else if(param_name[i].Equals("evolutionProperty"))
            {
                dic_evoUpProperty = ParseDicToInt(param_values[i]);
            }
            else if (param_name[i].Equals("icon"))
            {
                int_iconId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("modelID"))
            {
                int_modelId = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("evolution"))
            {
                str_veolution = param_values[i];
            }
        }
    }
}
