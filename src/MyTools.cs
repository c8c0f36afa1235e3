/*
 * Static helpers for loading a tab-separated table from Resources, converting to Unix time,
 * packing a dotted version into a comparable integer, copying files and guarded destruction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class MyTools
{
    /// <summary>
    /// 读取 Resources/Txt/name.txt：按行、按Tab切分。第0行参数名，第1行备注，第2行起为数据
    /// </summary>
    public static string[][] LoadTxt(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>("Txt/" + name);
        if (asset == null)
        {
            MyDebug.LogError("表不存在:" + name);
            // Returns an empty array, not null, so callers can loop over it without a check.
            return new string[0][];
        }
        List<string[]> rows = new List<string[]>();
        foreach (string line in asset.text.Split('\n'))
        {
            // The trailing carriage return is removed before splitting, so Windows and Unix line
            // endings give the same cells; a blank inner line stays as one empty cell.
            rows.Add(line.TrimEnd('\r').Split('\t'));
        }
        // 去掉末尾空行
        while (rows.Count > 0 && rows[rows.Count - 1].Length == 1 && rows[rows.Count - 1][0].Length == 0)
        {
            rows.RemoveAt(rows.Count - 1);
        }
        return rows.ToArray();
    }

    public static long DateTimeToUnixTimestamp(DateTime dateTime)
    {
        // A DateTime of kind Local or Unspecified is read as local time, so the result depends on
        // the device time zone.
        return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
    }

    /// <summary>
    /// "1.2.0.11" -> 1020011：每段占两位十进制，可直接比较大小
    /// </summary>
    public static int FnGetVersionByString(string version)
    {
        int result = 0;
        foreach (string part in (version ?? "").Split('.'))
        {
            int num;
            int.TryParse(part, out num);
            result = result * 100 + num;
        }
        return result;
    }

    /// <summary>
    /// 把 srcDir 下的文件拷到 dstDir（覆盖），完成后回调
    /// </summary>
    public static void FnOnGetFileToOther(string srcDir, string dstDir, string fileName, Action done)
    {
        FnListGetFilesToOther(srcDir, dstDir, new string[] { fileName }, done);
    }

    public static void FnListGetFilesToOther(string srcDir, string dstDir, string[] fileNames, Action done)
    {
        Directory.CreateDirectory(dstDir);
        foreach (string fileName in fileNames)
        {
            string src = Path.Combine(srcDir, fileName);
            if (File.Exists(src))
            {
                File.Copy(src, Path.Combine(dstDir, fileName), true);
            }
            else
            {
                MyDebug.LogError("文件不存在:" + src);
            }
        }
        if (done != null)
        {
            done();
        }
    }

    public static void FnDestoryObjGo(GameObject go)
    {
        if (go != null)
        {
            UnityEngine.Object.Destroy(go);
        }
    }
}
