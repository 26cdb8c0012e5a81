namespace EDA_Frame.WebSocket
{
    /// <summary>
    /// 服务地址
    /// </summary>
    public enum WxHubServiceUrlEnum
    {
        /// <summary>
        /// signalr服务
        /// </summary>
        apiSignalr
    }
}
