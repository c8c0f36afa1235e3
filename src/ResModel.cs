/*
 * Base class for records read from a binary stream, keyed by type K. A subclass's ReadData pulls
 * its fields in the order they were written, using these helpers. ReadString reads a 32-bit
 * length, then that many bytes as UTF-16 text. The array readers split such a string on commas and
 * parse each piece. readLocaleStr reads a count followed by that many key and value strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// 资源文件的父类
/// </summary>
/// <typeparam name="K">主键类型</typeparam>
public abstract class ResModel<K>
{
    public abstract K getKey();
    public abstract void ReadData(BinaryReader reader);
    protected string ReadString(BinaryReader reader)
    {
        // The length counts bytes, not characters, so "ab" is stored as 4 followed by four bytes.
        int len = reader.ReadInt32();
        byte[] bytes = reader.ReadBytes(len);
        return Encoding.Unicode.GetString(bytes);
    }

    protected  int[] ReadIntArray(BinaryReader reader)
    {
        string str = ReadString(reader);
        // An empty string yields an empty array; "3,5" gives {3, 5}, while "3,,5" makes int.Parse
        // throw.
        if (str!=null && str.Length>0)
        {
            string[] arrStr = str.Split(',');
            int[] arr = new int[arrStr.Length];
            for (int i=0;i<arrStr.Length;i++)
            {
                arr[i] = int.Parse(arrStr[i]);
            }
            return arr;
        }
        else
        {
            return new int[0];
        }
    }

    protected long[] ReadLongArray(BinaryReader reader)
    {
        string str = ReadString(reader);
        if (str != null && str.Length > 0)
        {
            string[] arrStr = str.Split(',');
            long[] arr = new long[arrStr.Length];
            for (int i = 0; i < arrStr.Length; i++)
            {
                arr[i] =long.Parse(arrStr[i]);
            }
            return arr;
        }
        else
        {
            return new long[0];
        }
    }

    protected double[] ReadDoubleArray(BinaryReader reader)
    {
        string str = ReadString(reader);
        if (str != null && str.Length > 0)
        {
            string[] arrStr = str.Split(',');
            double[] arr = new double[arrStr.Length];
            for (int i = 0; i < arrStr.Length; i++)
            {
                arr[i] = double.Parse(arrStr[i]);
            }
            return arr;
        }
        else
        {
            return new double[0];
        }
    }

    protected string[] ReadStringArray(BinaryReader reader)
    {
        string str = ReadString(reader);
        if (str != null && str.Length > 0)
        {
            // Pieces are returned untrimmed, so "a, b" keeps the leading space in " b".
            return str.Split(',');
        }
        else
        {
            return new string[0];
        }
    }

    protected Dictionary<string, string> readLocaleStr(BinaryReader reader)
    {
        Dictionary<string, string> localeMap = new Dictionary<string, string>();
        int localeCount = reader.ReadInt32();
        for (int i = 0; i < localeCount; i++)
        {
            string key = ReadString(reader);
            string value = ReadString(reader);
            // Add throws if the same locale key appears twice.
            localeMap.Add(key, value);
        }
        return localeMap;
    }
}
