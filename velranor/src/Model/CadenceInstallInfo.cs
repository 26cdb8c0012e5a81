namespace velranor.Model
{
    //探测本机的Cadence安装情况
    public class CadenceInstallInfo
    {
        //本机安装版本
        public string version = string.Empty;
        //本机安装路径
        public string installPath = string.Empty;
    }
}
