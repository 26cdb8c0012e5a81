using velranor.Model;
using DranoTro;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace velranor
{
    /// <summary>
    /// User application preferences; most flags are strings rather than bools, so callers compare
    /// text values.
    /// </summary>
    public class AppConfigInfo
    {
        /// <summary>
        /// 语言
        /// </summary>
        public string Lang { get; set; }

        /// <summary>
        /// 菜单语言
        /// </summary>
        public string AlgMenuLang { get; set; }

        /// <summary>
        /// 启动的时候打开Cadence
        /// </summary>
        public string StartWithCadence { get; set; }

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public string RememberPwd { get; set; }

        /// <summary>
        /// 自动登录
        /// </summary>
        public string AutoLogin { get; set; }

        /// <summary>
        /// 用户
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// 是否首次运行，运行了改为false
        /// </summary>
        public string FristRun { get; set; }

        /// <summary>
        /// 当前企业
        /// </summary>
        public string CurrentCompany { get; set; }

        /// <summary>
        /// 快捷键是否生效
        /// </summary>
        public bool ShortKeyEn { get; set; }

        /// <summary>
        /// 软件安装路径
        /// </summary>
        public List<CadenceInstallInfo> CadencePaths { get; set; }

        public string PartNumberKey { get; set; }
        public string PartNameKey { get; set; }

        public List<string> BomTitleList { get; set; }

        public bool IsOn { get; set; }

        /// <summary>
        /// 检出物料团队账号
        /// </summary>
        public string TeamCode { get; set; }

    }

    /// <summary>
    /// 配置
    /// </summary>
    public class PluginToolsConfig : Singleton<PluginToolsConfig>
    {

        /// <summary>
        /// 插件工具列表路径
        /// </summary>
        private string OpenFileListPath = Global.GetAppDirectory() + @"\Config\PluginExtension.txt";

        /// <summary>
        /// Null until Load runs; Load replaces the whole list from PluginExtension.txt.
        /// </summary>
        public List<PluginToolItem> PluginTools { get; private set; }

        public void Load()
        {
            string fileStr = FileHelper.FileToString(OpenFileListPath, Encoding.UTF8);
            // A JSON null or missing file content leaves PluginTools null, so callers should check
            // before iterating.
            PluginTools = JsonHelper.FromJSON<List<PluginToolItem>>(fileStr);
        }
    }


}
