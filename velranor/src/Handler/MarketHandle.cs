/*
 * Binds nine market commands and one base server-parameter command to private handlers. Each
 * handler parses the reply's text into a typed model and passes it to the matching _Result method
 * on MarketCtl. Only commands registered in InitHandler are routed here. The class holds no state
 * and looks up MarketCtl through Global.GetCtr on every reply.
 */
using velranor.Controller;

namespace velranor.Handler
{
    /// <summary>
    /// Routes market replies and the server parameter reply to MarketCtl, passing resultCode and keyId
    /// along unchanged for the controller to use.
    /// </summary>
    class MarketHandle : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(HttpMarketCmd.GetTempToken14001, GetTempToken14001);
            RegisterHandler(HttpMarketCmd.UploadResource14002, UploadResource14002);
            RegisterHandler(HttpMarketCmd.GetBuyedResource14003, GetBuyedResource14003);
            RegisterHandler(HttpMarketCmd.GetMarketResouce14004, GetMarketResouce14004);
            RegisterHandler(HttpMarketCmd.GetUploadResource14005, GetUploadResource14005);
            RegisterHandler(HttpMarketCmd.GetResourceFileFromID14006, GetResourceFileFromID14006);
            RegisterHandler(HttpMarketCmd.GetPriceFromID14007, GetPriceFromID14007);
            RegisterHandler(HttpMarketCmd.BalanceToPay14008, BalanceToPay14008);
            RegisterHandler(HttpMarketCmd.GetJumpWebPage14009, GetJumpWebPage14009);
            // GetServerParam10002 comes from HttpBaseCmd rather than HttpMarketCmd, yet its reply
            // is still delivered to MarketCtl.
            RegisterHandler(HttpBaseCmd.GetServerParam10002, GetServerParam10002);
        }

        void GetServerParam10002(object o, int resultCode, string keyId)
        {
            // As in every handler in this class, o.ToString() runs first, so a null payload throws
            // NullReferenceException before MarketCtl is reached.
            Model.serverParam json = JsonHelper.FromJSON<Model.serverParam>(o.ToString());
            Global.GetCtr<MarketCtl>().GetServerParam10002_Result(json, resultCode, keyId);
        }

        void GetTempToken14001(object o, int resultCode, string keyId)
        {
            // Uses the same HttpFileCheckAndGetTokenResult model as the library token replies
            // 14206 and 31001.
            Model.HttpFileCheckAndGetTokenResult json = JsonHelper.FromJSON<Model.HttpFileCheckAndGetTokenResult>(o.ToString());
            Global.GetCtr<MarketCtl>().GetTempToken14001_Result(json, resultCode, keyId);
        }

        void UploadResource14002(object o, int resultCode, string keyId)
        {
            Model.HttpUploadResourceResult json = JsonHelper.FromJSON<Model.HttpUploadResourceResult>(o.ToString());
            Global.GetCtr<MarketCtl>().UploadResource14002_Result(json, resultCode, keyId);
        }

        void GetBuyedResource14003(object o, int resultCode, string keyId)
        {
            // The bought, market and uploaded resource lists all parse as HttpResourceFileList;
            // only the _Result method receiving them differs.
            Model.HttpResourceFileList json = JsonHelper.FromJSON<Model.HttpResourceFileList>(o.ToString());
            Global.GetCtr<MarketCtl>().GetBuyedResource14003_Result(json, resultCode, keyId);
        }

        void GetMarketResouce14004(object o, int resultCode, string keyId)
        {
            Model.HttpResourceFileList json = JsonHelper.FromJSON<Model.HttpResourceFileList>(o.ToString());
            Global.GetCtr<MarketCtl>().GetMarketResouce14004_Result(json, resultCode, keyId);
        }

        void GetUploadResource14005(object o, int resultCode, string keyId)
        {
            Model.HttpResourceFileList json = JsonHelper.FromJSON<Model.HttpResourceFileList>(o.ToString());
            Global.GetCtr<MarketCtl>().GetUploadResource14005_Result(json, resultCode, keyId);
        }

        void GetResourceFileFromID14006(object o, int resultCode, string keyId)
        {
            // Parses as HttpResourceFile rather than the list model used by 14003 to 14005.
            Model.HttpResourceFile json = JsonHelper.FromJSON<Model.HttpResourceFile>(o.ToString());
            Global.GetCtr<MarketCtl>().GetResourceFileFromID14006_Result(json, resultCode, keyId);
        }

        void GetPriceFromID14007(object o, int resultCode, string keyId)
        {
            Model.HttpPriceOrder json = JsonHelper.FromJSON<Model.HttpPriceOrder>(o.ToString());
            Global.GetCtr<MarketCtl>().GetPriceFromID14007_Result(json, resultCode, keyId);
        }

        void BalanceToPay14008(object o, int resultCode, string keyId)
        {
            // The balance payment reply reuses HttpPcbDingResult, the model that many library
            // delete and modify replies also parse into.
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<MarketCtl>().BalanceToPay14008_Result(json, resultCode, keyId);
        }

        void GetJumpWebPage14009(object o, int resultCode, string keyId)
        {
            // The handler opens nothing itself; it only forwards the parsed jumpWebPage model.
            Model.jumpWebPage json = JsonHelper.FromJSON<Model.jumpWebPage>(o.ToString());
            Global.GetCtr<MarketCtl>().GetJumpWebPage14009_Result(json, resultCode, keyId);
        }
    }
}
