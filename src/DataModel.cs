/*
 * Base for the table row classes: each row class implements GetKey and ParseData and uses these
 * helpers to turn cell strings into ints, floats, arrays and int-to-int dictionaries. A cell
 * holding the literal text "null" maps to the type's minimum value, while text that fails to parse
 * is logged and becomes 0.
 */
using System;
using System.Collections.Generic;

public abstract class DataModel
{
    public abstract int GetKey();
    public abstract void ParseData(string[] param_name, string[] param_values);

    /// <summary>
    /// 判断字符串是否有 因为txt中，有就有，没有妈为空
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool IsValidStr(string str, string have = null)
    {
        // When have is given the string must equal it exactly, e.g. IsValidStr("1", "1") is true
        // and IsValidStr("2", "1") is false; blank strings are always false.
        if (string.IsNullOrEmpty(str) || string.IsNullOrWhiteSpace(str))
        {
            return false;
        }
        if (have != null)
        {
            if (have != str)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 将一个字符串解析成 全部是字符串的分割问题
    /// </summary>
    /// <param name="str"></param>
    /// <param name="chr"></param>
    /// <returns></returns>
    public string[] ParseStringArray(string str, char chr = ' ')
    {
        // A space argument stands for "not given", so the default separator is '.', and this
        // method cannot split on a space.
        if (chr == ' ')
        {
            chr = '.';
        }
        return str.Split(chr);
    }

    /// <summary>
    /// 将一个字符串 解析成 int
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public int ParseInt(string str)
    {
        // The literal "null" returns int.MinValue as a marker distinct from a real 0.
        if (str == "null")
        {
            return int.MinValue;
        }
        int IntValue;
        // On failure TryParse leaves IntValue at 0, so bad text is logged and read as 0.
        if (!int.TryParse(str, out IntValue))
        {
            MyDebug.LogError("Error String To Int:" + str);
        }
        return IntValue;
    }

    /// <summary>
    /// 将一个字符串 整个解析成 int数组
    /// </summary>
    /// <param name="str"></param>
    /// <param name="chr"></param>
    /// <returns></returns>
    public int[] ParseIntArray(string str, char chr = ' ')
    {
        if (chr == ' ')
        {
            // The default here is ',' and is passed on explicitly, so ParseStringArray's '.'
            // default does not apply; "1,2,3" gives {1, 2, 3}.
            chr = ',';
        }
        string[] strArr = ParseStringArray(str, chr);
        int[] intArr = new int[strArr.Length];
        for (int i = 0; i < strArr.Length; i++)
        {
            intArr[i] = ParseInt(strArr[i]);
        }
        return intArr;
    }

    /// <summary>
    /// 将一个字符串 解析成 float
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public float ParseFloat(string str)
    {
        // Same rules as ParseInt: "null" gives float.MinValue, and bad text is logged and gives 0.
        if (str == "null")
        {
            return float.MinValue;
        }
        float FloatValue;
        if (!float.TryParse(str, out FloatValue))
        {
            MyDebug.LogError("Error String To Int:" + str);
        }
        return FloatValue;

    }

    /// <summary>
    /// 将一个字符串 解析成float数组
    /// </summary>
    /// <param name="str"></param>
    /// <param name="chr"></param>
    /// <returns></returns>
    public float[] ParseFloatArray(string str, char chr = ' ')
    {
        if (chr == ' ')
        {
            chr = ',';
        }
        string[] strArr = ParseStringArray(str, chr);
        float[] floatArr = new float[strArr.Length];
        for (int i = 0; i < strArr.Length; i++)
        {
            floatArr[i] = ParseFloat(strArr[i]);
        }
        return floatArr;
    }

    /// <summary>
    /// 将一个字符串 解析成一个字典
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public Dictionary<int, int> ParseDicToInt(string str)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        // Entries are separated by '|' and each holds a key and a value separated by ',', e.g.
        // "1,10|2,20" gives {1:10, 2:20}.
        string[] strArr = ParseStringArray(str, '|');
        for (int i = 0; i < strArr.Length; i++)
        {
            string[] iArr = ParseStringArray(strArr[i], ',');
            int index = ParseInt(iArr[0]);
            int value = ParseInt(iArr[1]);
            // A repeated key is logged and skipped, so the first value wins: "1,10|1,30" gives
            // {1:10}.
            if (dic.ContainsKey(index))
            {
                MyDebug.Log("Repetitive key:" + index + "value:" + value);
                continue;
            }
            dic.Add(index, value);
        }

        return dic;
    }
}
