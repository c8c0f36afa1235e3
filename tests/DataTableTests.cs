/*
 * Each data table singleton must load its shipped file and give one known value on lookup, with no
 * error logged. The GlobalData parse helpers turn a "null" cell into the type's MinValue without
 * logging. Text that does not parse gives 0 and logs an error. A repeated dictionary key keeps its
 * first value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTableTests : World
{
    [Fact]
    public void EachTableLoadsFromItsShippedFileAndAnswersALookUp()
    {
        Assert.Equal("1,3|4,6|7,9|10,15|0,0", GlobalDataControl.Instance.GetValueById(1001));
        Assert.Equal("AreaShape_Circle", MjFBDataControl.Insance.FnGetAsset(2, 3).SubjectId);
        Assert.Equal(10, FBDataControl.Insance.FnGetDataById(101).Int_AwardExp);
        Assert.Equal(30, ChapterDataControl.Instance.FnGetDataByChapterId(2).ChapterUnLockStartNum);
        Assert.Equal("Rt_MagicPanel", AreaGuideDataControl.Instance.FnGetNextDataByChapterId(0).HollowOutPath);
        Assert.Equal(1, FBDifficultyDataControl.Instance.FnGetDataById(1).Int_SubjectId);
        Assert.Equal("AreaShape_Square", ResourceDataControl.Instance.FnGetDataById(1).Str_resourceName);
        Assert.Equal(3, AnswerDataControl.Instance.FnGetDataById(1).Int_RightChoice);
        Assert.Equal(5, FbDetailDataControl.Instance.FnGetDataById(1).Dic_Reward[2]);
        Assert.Equal(80, LevelExpDataControl.Instance.FnGetLevelDataByLv(1).Int_petExp);
        Assert.Equal("魔法森林", MapDataControl.Instance.FnGetDataById(1).Str_Name);
        Assert.Equal("小魔方", MonsterDataControl.Instance.FnGetDataById(1).Str_Name);
        Assert.Equal(101, TaskDataControl.Instance.FnGetPetDataByKey(1).Int_TaskTargeId);
        Assert.Equal("小精灵", PetDataControl.Instance.FnGetPetDataByTypeAndEvo(1, 1).Str_name);
        Assert.Equal(100, PropertyDataControl.Instance.FnGetPropertyDataByKey(1).Int_HP);
        Assert.Equal("欢迎来到魔法阵！", TalkDataControl.Instance.FnGetNpcTalkDataByKey(1).Str_TalkDes);
        // Checked after every lookup, so an error logged while loading or parsing any table fails
        // the test.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ParseRulesMarkNullLogBadCellsAndKeepTheFirstOfARepeatedKey()
    {
        GlobalData data = new GlobalData();
        Assert.Equal(int.MinValue, data.ParseInt("null"));
        Assert.Equal(float.MinValue, data.ParseFloat("null"));
        // "null" is a marker for an empty cell, so it must log nothing.
        Assert.Empty(EngineHost.Errors);

        Assert.Equal(0, data.ParseInt("x"));
        Assert.Equal(0f, data.ParseFloat("y"));
        // Two errors, one for each bad cell, since the "null" cells logged none.
        Assert.Equal(2, EngineHost.Errors.Count);

        // Key 1 appears twice; 10, the first value, is kept and 30 is dropped.
        Assert.Equal(new Dictionary<int, int> { { 1, 10 }, { 2, 20 } }, data.ParseDicToInt("1,10|2,20|1,30"));
    }
}
