/*
 * Holds a temporary WeChat QR code URL and its lookup code.
 */
namespace velranor.Model
{
    public class WxWebGetCodeInfo
    {
        //Protrol微信公众号扫描获取临时二维码URL
        public string url = string.Empty;
        //Protrol微信公众号扫描获取临时二维码用于检索的键码
        public string code = string.Empty;
    }
}
