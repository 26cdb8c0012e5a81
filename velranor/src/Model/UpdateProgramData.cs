namespace velranor.Model
{
    /// <summary>
    /// Download link and release notes for the newest version.
    /// </summary>
    public class UpdateProgramData
    {
        /// <summary>
        /// 新版本下载地址
        /// </summary>
        public string url = string.Empty;
        /// <summary>
        /// 更新说明
        /// </summary>
        public string desc = string.Empty;
    }

    /// <summary>
    /// Reply to an update check; read data only after checking code.
    /// </summary>
    public class UpdateProgramInfo
    {
        /// <summary>
        /// api编码
        /// </summary>
        public int code = -1;
        /// <summary>
        /// 返回结果说明
        /// </summary>
        public string msg = string.Empty;
        /// <summary>
        /// 最新版本信息
        /// </summary>
        public UpdateProgramData data = new UpdateProgramData();
    }
}
