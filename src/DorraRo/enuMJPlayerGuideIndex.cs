namespace DorraRo
{
    /// <summary>
    /// 新手引导步骤，值为 AreaGuide 表的 id
    /// </summary>
    public enum enuMJPlayerGuideIndex
    {
        Step1 = 1, Step2, Step3, Step4, Step5, Step6, Step7, Step8,
        Step9, Step10, Step11, Step12, Step13, Step14, Step15, Step16,
    }
}
