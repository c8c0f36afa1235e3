namespace DorraRo.AreaGame
{
    /// <summary>
    /// 面积单位；前三个可随机抽取(Range(0, 3))，PingFang 只用于新手引导
    /// </summary>
    public enum AreaGame_Unit
    {
        cm,
        dm,
        m,
        PingFang,
    }
}
