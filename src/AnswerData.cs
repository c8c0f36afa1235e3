/*
 * Turns one row of a quiz table into a question record. ParseData walks the header names alongside
 * the row's values and fills the id, a category, the question text and its type, the numbered
 * choices, the correct choice and a knowledge category. GetKey exposes the id so the table loader
 * can index rows by it. Column names it does not recognise are ignored.
 */
using System;
using System.Collections.Generic;

public class AnswerData : DataModel
{
    private int int_Id;//id
    private int int_type;//答题类型
    private string str_Subject;//题目
    private int int_SubjectType;//题型
    private Dictionary<int, string> dic_Choices;//选项
    private int int_RightChoice;//正确答案
    private int int_KnowledgeType;//知识类型

    public int Int_Id { get => int_Id; }
    public int Int_type { get => int_type; }
    public string Str_Subject { get => str_Subject; }
    public int Int_SubjectType { get => int_SubjectType; }
    public Dictionary<int, string> Str_Choices { get => dic_Choices; }
    public int Int_RightChoice { get => int_RightChoice; }
    public int Int_KnowledgeType { get => int_KnowledgeType; }

    public override int GetKey()
    {
        return int_Id;
    }

    public override void ParseData(string[] param_name, string[] param_values)
    {
        // A fresh dictionary on every parse, so choices from an earlier call never carry over.
        dic_Choices = new Dictionary<int, string>();
        for (int i = 0; i < param_name.Length; i++)
        {
            if (param_name[i].Equals("id"))
            {
                int_Id = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("type"))
            {
                int_type = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("subject"))
            {
                // The subject cell holds the subject type and the text separated by '|', e.g.
                // "2|Which is larger?" gives type 2 and that text; with no '|' both stay unset,
                // and only the part between the first and second '|' becomes the text.
                string[] arr = param_values[i].Split('|');
                if (arr.Length >= 2)
                {
                    int_SubjectType = ParseInt(arr[0]);
                    str_Subject = arr[1];
                }
            }
            else if (param_name[i].StartsWith("choice"))//把darchoice,dhachoice过滤了
            {
                // The key is the single character right after "choice", so "choice3" is stored
                // under 3, and a later column with the same digit overwrites it.
                dic_Choices[int.Parse(param_name[i].Substring(6, 1))] = param_values[i];
            }
            else if (param_name[i].Equals("rightChoice"))
            {
                int_RightChoice = ParseInt(param_values[i]);
            }
            else if (param_name[i].Equals("knowledgeType"))
            {
                int_KnowledgeType = ParseInt(param_values[i]);
            }

        }
    }
}
