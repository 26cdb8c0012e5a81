namespace velranor.Interface
{
    /// <summary>
    /// 界面接口
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Starts listening; RemoveListen below is its counterpart and takes those listeners away
        /// again.
        /// </summary>
        void RegisterListen();

        /// <summary>
        /// 移除侦听
        /// </summary>
        void RemoveListen();

        /// <summary>
        /// 打开
        /// </summary>
        void OpenView();
        /// <summary>
        /// 关闭
        /// </summary>
        void CloseView();

        /// <summary>
        /// 设置语言
        /// </summary>
        void SetLang();
    }

}
