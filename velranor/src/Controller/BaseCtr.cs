namespace velranor.Controller
{
    public class BaseCtr
    {
        /// <summary>
        /// An EDA plug-in's connection on this port has gone: its state goes with it.
        /// </summary>
        public virtual void DestroyCtr(int ClientPort)
        {
        }

        /// <summary>
        /// 初始化用户引导: marks the first run as done.
        /// </summary>
        public void userguidInit()
        {
            if (Global.AppCfg.FristRun != "false")
            {
                Global.AppCfg.FristRun = "false";
                AppConfig.getInstance().Save();
            }
        }
    }
}
