namespace velranor.Interface
{
    /// <summary>
    /// 具体实现类型
    /// </summary>
    public interface IHandler
    {
        /// <summary>
        /// 初始化管理器
        /// </summary>
        void InitHandler();
    }
}
