namespace DorraRo.AreaGame
{
    /// <summary>
    /// 结算等级：即得分(星数)，Error 为失败，S 为满分
    /// </summary>
    public enum AreaGame_Grade
    {
        Error = 0,
        B = 1,
        A = 2,
        S = 3,
    }
}
