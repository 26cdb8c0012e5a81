/*
 * Requests a temporary upload token for a file name and extension from the djimgserver server
 * through Global.SendHttpClient, with no login check first, and relays the reply to the view.
 */
using velranor.Model;
using velranor.View;
using SkiaSharp;
using velranor.Properties;
using DranoTro;


namespace velranor.Controller
{
    public class ShareDSNCtr : BaseCtr
    {
        //在库分享-5B请求临时认证token
        public bool GetUploadTempToken13002(string name, string ext)
        {
            object data = new { name = name, ext = ext };
            return Global.SendHttpClient(HttpCommonCmd.GetUploadTempToken13002, data, (short)HttpSrvEnum.ServerEnum.djimgserver);
        }
        public void GetUploadTempToken13002_Result(HttpUploadFileToken dic, int resultCode)
        {
            // The result code goes to the view with the token even on failure, so the view must
            // check it before using dic.
            Global.SendViewCmd(ViewCmd.GetUploadTempToken13002_Result, resultCode, dic);
        }

        //****************基类****************
        public override void DestroyCtr(int ClientPort)
        {

        }
    }
}
