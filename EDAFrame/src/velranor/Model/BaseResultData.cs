namespace velranor.Model
{
    /// <summary>
    /// Plain result record with public fields; unset ClientPort is zero, id null.
    /// </summary>
    public class BaseResultData
    {
        /// <summary>
        /// 端口
        /// </summary>
        public int ClientPort;
        /// <summary>
        /// 编号
        /// </summary>
        public string id;
    }
}
