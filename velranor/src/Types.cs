namespace velranor
{
    /// <summary>
    /// Result codes of the cloud services.
    /// </summary>
    public enum ReturnCode
    {
        Success = 0
    }

    /// <summary>
    /// Start-up state; while it is not Begin, results are cached and not shown.
    /// </summary>
    public enum EnumInitFlag
    {
        Begin = 0
    }

    /// <summary>
    /// Where a design check of one open design stands.
    /// </summary>
    public enum CheckItemState
    {
        None,
        CheckStart,
        Checking,
        CheckEnd
    }

    /// <summary>
    /// The body encryption (encryType) a request is sent with, by the window that sends it: the
    /// session's 3DES key.
    /// </summary>
    public static class HttpManager
    {
        public enum eHttpSocketWinId : short
        {
            eHttpDefault = 6,
            eHttpView = 6,
            eHttpService = 6
        }
    }

    public static class HttpSrvEnum
    {
        /// <summary>
        /// The body encryption of requests to the image server: the session's 3DES key.
        /// </summary>
        public enum ServerEnum : short
        {
            djimgserver = 6
        }
    }

    public static class HttpModelCmd
    {
        /// <summary>
        /// The body encryption of user requests: the session's 3DES key.
        /// </summary>
        public const short CLOUDSVR_UserPath = 6;
    }
}
