/*
 * Drives the player data singleton directly, without a GameHost, covering saved scores and crowns,
 * stamina spending, recovery frame by frame and across a resume, and chapter unlocking. The
 * constructor calls Init after World has reset the engine on a fresh folder, so each test starts
 * from the default profile. Level finds a recorded level by chapter and level number.
 */
using DorraRo.AreaGame;
using QFramework.Example;
using UnityEngine;
using Xunit;

public class MjLogicDataTests : World
{
    readonly MjLogicData mData = MjLogicData.Instance;

    public MjLogicDataTests()
    {
        mData.Init();
    }

    LevelCache Level(int chapter, int level)
    {
        return mData.PlayerDataList.Find(x => x.Chapter == chapter && x.Level == level);
    }

    [Fact]
    public void SavedProgressIsReadBackAfterARestart()
    {
        mData.FnRefreshPlayerData(1, 2, 3, true);
        // Reset stands for a restart on the same folder, and the second Init must load the saved
        // score and crown.
        EngineHost.Reset();
        mData.Init();
        Assert.Equal(3, Level(1, 2).Score);
        Assert.True(Level(1, 2).IsGetCrown);
    }

    [Fact]
    public void BestScoreIsKeptAndTheCrownComesOnlyAtThree()
    {
        mData.FnRefreshPlayerData(1, 1, 2, true);
        // A lower score of 1 must not replace the best of 2, and no crown is given below 3.
        mData.FnRefreshPlayerData(1, 1, 1, false);
        Assert.Equal(2, Level(1, 1).Score);
        Assert.False(Level(1, 1).IsGetCrown);
        mData.FnRefreshPlayerData(1, 1, 3, true);
        Assert.True(Level(1, 1).IsGetCrown);
    }

    [Fact]
    public void StaminaIsSpentOnlyFromAPositiveCount()
    {
        int max = mData.NumDefaultMaxPhysical;
        Assert.Equal(max, mData.FnGetPhysicalCount());
        // Each of the max points can be spent. The next spend must be refused and leave the count
        // at 0.
        for (int i = 0; i < max; i++)
        {
            Assert.True(mData.FnConsumePhysical());
        }
        Assert.False(mData.FnConsumePhysical());
        Assert.Equal(0, mData.FnGetPhysicalCount());
    }

    [Fact]
    public void OnePointComesBackPerRecoveryTime()
    {
        mData.FnConsumePhysical();
        mData.FnConsumePhysical();
        // A spend starts the recovery timer at the full recovery time.
        Assert.Equal(mData.NumRecoverTime, mData.PhysicalRecoverTimer);
        int count = mData.FnGetPhysicalCount(), frames = 0;
        // The 100000-frame cap makes a stalled timer fail the test instead of hanging it.
        while (mData.FnGetPhysicalCount() == count && frames < 100000)
        {
            mData.Update();
            frames++;
        }
        // Elapsed time is frames times the frame step, and it must be within 1 s of the recovery
        // time.
        Assert.InRange(frames * Time.deltaTime, mData.NumRecoverTime - 1f, mData.NumRecoverTime + 1f);
        Assert.Equal(count + 1, mData.FnGetPhysicalCount());
        Assert.Equal(mData.NumRecoverTime, mData.PhysicalRecoverTimer);
    }

    [Fact]
    public void TimeAwayIsRecoveredOnResume()
    {
        for (int i = 0; i < 3; i++)
        {
            mData.FnConsumePhysical();
        }
        int count = mData.FnGetPhysicalCount(), n = 100;
        // The saved timestamp is moved back by two full recovery periods plus n = 100 s. On resume
        // this must return 2 points and leave the timer at NumRecoverTime - 100, allowing 1 s for
        // rounding.
        mData.PlayerPhysicalCache.mPhysicalTime = TimeUtil.GetTimeStamp(true) - (2 * mData.NumRecoverTime + n);
        PlayerPrefs.SetString("PhysicalData", mData.PlayerPhysicalCache.ToString());
        mData.OnApplicationPause(false);
        Assert.Equal(count + 2, mData.FnGetPhysicalCount());
        Assert.InRange(mData.PhysicalRecoverTimer, mData.NumRecoverTime - n - 1, mData.NumRecoverTime - n);
    }

    [Fact]
    public void AChapterOpensOnceEarlierLevelsArePlayedAndItsStarsAreReached()
    {
        Assert.True(MjChapterItemElement.FnIsUnLock(1));
        for (int level = 1; level <= 18; level++)
        {
            // Eighteen one-star levels give 18 stars, which is under chapter 2's threshold.
            mData.FnRefreshPlayerData(1, level, 1, false);
        }
        Assert.False(MjChapterItemElement.FnIsUnLock(2));
        for (int level = 1; level <= 6; level++)
        {
            // Raising levels 1 to 6 from 1 to 3 stars adds 12, for 30 in total, which equals
            // chapter 2's threshold.
            mData.FnRefreshPlayerData(1, level, 3, false);
        }
        Assert.Equal(MjChapterItemElement.FnGetUnLockStarCount(2), mData.FnGetAllPlayerScore());
        Assert.True(MjChapterItemElement.FnIsUnLock(2));

        for (int level = 1; level <= 14; level++)
        {
            mData.FnRefreshPlayerData(2, level, 3, false);
        }
        // Fourteen three-star levels bring the total to 72, which is over 60, yet chapter 3 stays
        // locked until level 15 is played. Both conditions must hold.
        Assert.False(MjChapterItemElement.FnIsUnLock(3));
        mData.FnRefreshPlayerData(2, 15, 1, false);
        Assert.True(MjChapterItemElement.FnIsUnLock(3));
    }
}
