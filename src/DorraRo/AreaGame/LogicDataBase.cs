namespace DorraRo.AreaGame
{
    /// <summary>
    /// 逻辑数据基类，由持有者每帧调用 Update
    /// </summary>
    public abstract class LogicDataBase
    {
        public virtual void Update()
        {
        }
    }
}
