using System.Collections.Generic;
using System.IO;
using System.Text;

namespace velranor
{
    /// <summary>
    /// The user's preferences, Config\AppConfig.txt; Save writes back what the program changes.
    /// </summary>
    public class AppConfig : Singleton<AppConfig>
    {
        private string ConfigPath = Global.GetAppDirectory() + @"\Config\AppConfig.txt";

        public AppConfigInfo Info { get; private set; }

        private string ServiceHostPath = Global.GetAppDirectory() + @"\Config\ServiceHost.txt";

        public void Load()
        {
            Info = JsonHelper.FromJSON<AppConfigInfo>(FileHelper.FileToString(ConfigPath, Encoding.UTF8)) ?? new AppConfigInfo();
            string serviceHost = FileHelper.FileToString(ServiceHostPath, Encoding.UTF8).Trim();
            if (serviceHost.Length > 0)
            {
                PointServicesAt(serviceHost);
            }
        }

        /// <summary>
        /// Config\ServiceHost.txt, when it holds an address (e.g. http://127.0.0.1:9700/), sends
        /// every cloud address of the clients there, each keeping its own path.
        /// </summary>
        private static void PointServicesAt(string host)
        {
            // One host now serves the notice hubs' long-lived connections beside every request,
            // more than the two connections a host gets by default.
            System.Net.ServicePointManager.DefaultConnectionLimit = 64;
            string[] oldApi = EDA_Frame.HttpClient.HttpClient.getInstance().urlList;
            for (int i = 0; i < oldApi.Length; i++)
            {
                oldApi[i] = OnHost(oldApi[i], host);
            }
            EDA_Frame.NewHttpClient.NewHttpsClient.NewApiServiceAddress = OnHost(EDA_Frame.NewHttpClient.NewHttpsClient.NewApiServiceAddress, host);
            string[] notices = EDA_Frame.WebSocket.WebSocketClient.getInstance().serverUrlList;
            notices[0] = OnHost(notices[0], host);
            string[] wx = EDA_Frame.WebSocket.WxHubServiceClient.getInstance().serverUrlList;
            wx[0] = OnHost(wx[0], host);
            DranoTro.DsnGlobal.PriceSearchAddress = OnHost(DranoTro.DsnGlobal.PriceSearchAddress, host);
            DranoTro.DsnGlobal.PartSearchAddress = System.Uri.UnescapeDataString(OnHost(DranoTro.DsnGlobal.PartSearchAddress, host));
        }

        private static string OnHost(string address, string host)
        {
            return host.TrimEnd('/') + new System.Uri(address).PathAndQuery;
        }

        public void Save()
        {
            File.WriteAllText(ConfigPath, JsonHelper.ToJSON(Info), Encoding.UTF8);
        }
    }

    /// <summary>
    /// Texts of the pages by key, Config\UILang.txt.
    /// </summary>
    public class UILangConfig : Singleton<UILangConfig>
    {
        private string ConfigPath = Global.GetAppDirectory() + @"\Config\UILang.txt";

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public void Load()
        {
            texts = JsonHelper.FromJSON<Dictionary<string, string>>(FileHelper.FileToString(ConfigPath, Encoding.UTF8)) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The text for the key, or the key itself where the file has none.
        /// </summary>
        public string this[string key]
        {
            get { return texts.TryGetValue(key, out string text) ? text : key; }
        }
    }

    /// <summary>
    /// Messages by result code or name, Config\MsgLang.txt.
    /// </summary>
    public class MsgLangConfig : Singleton<MsgLangConfig>
    {
        private string ConfigPath = Global.GetAppDirectory() + @"\Config\MsgLang.txt";

        private Dictionary<string, string> messages = new Dictionary<string, string>();

        public void Load()
        {
            messages = JsonHelper.FromJSON<Dictionary<string, string>>(FileHelper.FileToString(ConfigPath, Encoding.UTF8)) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The message for the key; a key the file lacks gives the "Error" message and the key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                if (messages.TryGetValue(key, out string message))
                {
                    return message;
                }
                return (messages.TryGetValue("Error", out string error) ? error : "Error") + " " + key;
            }
        }
    }
}
