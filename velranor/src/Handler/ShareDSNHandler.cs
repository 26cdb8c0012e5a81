/*
 * Registers the single upload-token command, parses its JSON into HttpUploadFileToken and hands it
 * with resultCode to ShareDSNCtr. keyId is received but not forwarded.
 */
using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    class ShareDSNHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(HttpCommonCmd.GetUploadTempToken13002, GetUploadTempToken13002);
        }
        void GetUploadTempToken13002(object obj, int resultCode, string keyId)
        {
            HttpUploadFileToken task = JsonHelper.FromJSON<HttpUploadFileToken>(obj.ToString());
            Global.GetCtr<ShareDSNCtr>().GetUploadTempToken13002_Result(task, resultCode);
        }
    }
}
