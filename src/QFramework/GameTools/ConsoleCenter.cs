namespace QFramework.GameTools
{
    /// <summary>
    /// 消息中心：转给 QFramework 的消息分发
    /// </summary>
    public static class ConsoleCenter
    {
        /// <summary>
        /// 注销该接收者的全部消息
        /// </summary>
        public static void UnRigisterMsg(object receiver)
        {
            MsgDispatcher.UnRegisterAll(receiver);
        }
    }
}
