/*
 * Wraps the audit sharing service for the UI. Each public request returns false without sending
 * when the user is logged out. Otherwise it builds a path under "api/audit/", mostly with a share
 * code, and passes that path, a command and an optional body to Global.SendNewHttpsClient. Each
 * request has a matching _Result handler taking the reply, a transport result code and a key.
 * Handlers show a modal error dialog when the transport fails, and most parse dic.data and post it
 * to the view when the server code is 0 or 200. ListMyShareCom_Result also keeps its parsed list
 * in ShareProjectList.
 */
using System.Collections.Generic;
using velranor.Controller;
using velranor.Model;
using velranor.Properties;
using velranor.View;
using SkiaSharp;
using NPOI.SS.Util;
using System.IO.Compression;
using Newtonsoft.Json.Linq;
using QRCoder;

namespace velranor.Controller
{
    class ReviewMgrCtrl : BaseCtr
    {
        #region 对比分享
        public List<HttpReviewInfoList> ReviewInfoList = new List<HttpReviewInfoList>();

        public List<HttpReviewLogList> ReviewLogList = new List<HttpReviewLogList>();
        #region 新协议 初始化分享文件
        /// <summary>
        /// The path carries no share code here; the reply is parsed as HttpsShareCodeReturn in
        /// InitShareCom_Result.
        /// </summary>
        public bool InitShareCom(string name, string description)
        {
            // The same login gate opens every request method in this class, so a logged-out call
            // never reaches the network.
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object data = new { name = name, description = description };
            return Global.SendNewHttpsClient("api/audit/", NewHttpsCommand.initShareCom, data);
        }
        /// <summary>
        /// resultCode is the transport outcome and dic.code the server's own status; dic.data is
        /// parsed only when the first is Success and the second is 0 or 200, and in that case it
        /// must be non-null or ToString throws.
        /// </summary>
        public void InitShareCom_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                // The title names the failed command and the body is looked up by the code's text,
                // e.g. resultCode 404 reads MsgLang["404"]; ShowDialog blocks until the user
                // closes the box.
                box.ShowMessage(Global.MsgLang["Error"] + " initShareCom", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                HttpsShareCodeReturn info = JsonHelper.FromJSON<HttpsShareCodeReturn>(dic.data.ToString());

                Global.SendViewCmd(ViewCmd.InitShareCom_Result, info);
            }
            else
            {
                // Any other server code, such as 500, ends here with no dialog and no view
                // command, so the view hears nothing for that call.
                return;
            }
        }

        //申请临时预签名上传文件的token
        public bool PresignJson(string shareCode, string md5, long fileSize)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            string contentType = "application/json";
            // The content type is fixed to application/json and the size is the caller's byte
            // count, e.g. a 2048-byte file sends fileSize 2048; ConfirmJson sends the same three
            // fields to the same share path.
            object data = new { md5 = md5, contentType = contentType, fileSize = fileSize };
            // For shareCode "ab12" the path is "api/audit/ab12/"; several calls here use that same
            // path and differ only in the command passed.
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/", NewHttpsCommand.presignJson, data);
        }
        public void PresignJson_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " presignJson", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                HttpsUploadFilePart_Return info = JsonHelper.FromJSON<HttpsUploadFilePart_Return>(dic.data.ToString());

                // The parsed reply reaches the view only through this command; nothing from it is
                // kept on the controller.
                Global.SendViewCmd(ViewCmd.PresignJson_Result, info);
            }
            else
            {
                return;
            }
        }

        public bool ConfirmJson(string shareCode, string md5, long fileSize)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            string contentType = "application/json";
            object data = new { md5 = md5, contentType = contentType, fileSize = fileSize };
            // Only the command differs from PresignJson: path and body fields are built the same
            // way.
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/", NewHttpsCommand.confirmJson, data);
        }
        public void ConfirmJson_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " confirmJson", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                // A confirm posts the view command with no payload, so the view learns only that
                // the server accepted it.
                Global.SendViewCmd(ViewCmd.ConfirmJson_Result);
            }
            else
            {
                return;
            }
        }
        //可能会使用的获取标注信息
        public bool GetComponents(string shareCode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // GetComponents, DownloadJson and the delete calls pass null as the body; the share
            // code in the path is their only argument.
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/", NewHttpsCommand.getComponents, null);
        }
        public void GetComponents_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " getComponents", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                NewHttpsGetComponents_Return info = JsonHelper.FromJSON<NewHttpsGetComponents_Return>(dic.data.ToString());

                Global.SendViewCmd(ViewCmd.GetComponents_Result, info);
            }
            else
            {
                return;
            }
        }

        #region 下载json
        public bool DownloadJson(string shareCode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/", NewHttpsCommand.downloadJson, null);
        }
        public void DownloadJson_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " downloadJson", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                // The reply is the time-limited link to the shared design's JSON.
                HttpsDownloadPartFile_Return info = JsonHelper.FromJSON<HttpsDownloadPartFile_Return>(dic.data.ToString());

                Global.SendViewCmd(ViewCmd.DownloadJson_Result, info);
            }
            else
            {
                return;
            }
        }
        #endregion
        #region 删除分享文件
        public bool DeleteShareCom(string shareCode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/", NewHttpsCommand.deleteShareCom, null);
        }
        /// <summary>
        /// Only failures are surfaced: a successful delete posts no view command and leaves
        /// ShareProjectList unchanged, so the deleted share stays in that list until ListMyShareCom
        /// succeeds again.
        /// </summary>
        public void DeleteShareCom_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " deleteShareCom", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
        }
        #endregion

        #region 获取批注信息
        public bool GetIssuePins(string shareCode, long id)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // The pin id goes in the path, e.g. shareCode "ab12" and id 7 give
            // "api/audit/ab12/issuePins/7/"; delete and update use the same path.
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/issuePins/" + id + "/", NewHttpsCommand.getIssuePins, null);
        }
        public void GetIssuePins_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " getIssuePins", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                // A single pin is parsed as NewHttpsCreateIssuePins_Return, the type that create,
                // update and list replies also use.
                NewHttpsCreateIssuePins_Return info = JsonHelper.FromJSON<NewHttpsCreateIssuePins_Return>(dic.data.ToString());

                Global.SendViewCmd(ViewCmd.GetIssuePins_Result, info);
            }
            else
            {
                return;
            }
        }
        #endregion
        #region 删除批注
        public bool DeleteIssuePins(string shareCode, long id)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/issuePins/" + id + "/", NewHttpsCommand.deleteIssuePins, null);
        }
        /// <summary>
        /// A transport failure shows a dialog; a delete the server made is told to the view, one it
        /// refused is dropped like the others here.
        /// </summary>
        public void DeleteIssuePins_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " deleteIssuePins", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                Global.SendViewCmd(ViewCmd.DeleteIssuePins_Result);
            }
        }
        #endregion
        #region 更新批注
        public bool UpdateIssuePins(string shareCode, long id, NewHttpsCreateIssuePins_Return issuePin)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // Unlike CreateIssuePins, the body carries status as well as content, position and
            // layer, and the id travels in the path rather than the body.
            object data = new { content = issuePin.content, x = issuePin.x, y = issuePin.y, layer = issuePin.layer, status = issuePin.status };
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/issuePins/" + id + "/", NewHttpsCommand.updateIssuePins, data);
        }
        public void UpdateIssuePins_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " updateIssuePins", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                NewHttpsCreateIssuePins_Return info = JsonHelper.FromJSON<NewHttpsCreateIssuePins_Return>(dic.data.ToString());
                // The view receives the pin as the server returned it after the update, not the
                // issuePin object the caller sent.
                Global.SendViewCmd(ViewCmd.UpdateIssuePins_Result, info);
            }
            else
            {
                return;
            }
        }
        #endregion
        #region 列出所有批注信息
        public bool ListIssuePins(string shareCode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // Listing and creating share the collection path "api/audit/{shareCode}/issuePins/",
            // which has no pin id.
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/issuePins/", NewHttpsCommand.listIssuePins, null);
        }
        public void ListIssuePins_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " listIssuePins", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                // The whole array is parsed into one list and passed to the view; unlike
                // ListMyShareCom_Result, nothing is stored on the controller.
                List<NewHttpsCreateIssuePins_Return> info = JsonHelper.FromJSON<List<NewHttpsCreateIssuePins_Return>>(dic.data.ToString());

                Global.SendViewCmd(ViewCmd.ListIssuePins_Result, info);
            }
            else
            {
                return;
            }
        }
        #endregion
        #region 创建批注
        public bool CreateIssuePins(string shareCode, HttpsReviewIssuePinsData issuePin)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // Creation sends no id and no status; the id and other fields the server assigns
            // arrive in the reply parsed by CreateIssuePins_Result.
            object data = new { content = issuePin.content, x = issuePin.x, y = issuePin.y, layer = issuePin.layer };
            return Global.SendNewHttpsClient("api/audit/" + shareCode + "/issuePins/", NewHttpsCommand.createIssuePins, data);
        }
        public void CreateIssuePins_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " createIssuePins", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                NewHttpsCreateIssuePins_Return info = JsonHelper.FromJSON<NewHttpsCreateIssuePins_Return>(dic.data.ToString());

                Global.SendViewCmd(ViewCmd.CreateIssuePins_Result, info);
            }
            else
            {
                return;
            }
        }
        #endregion
        //获取分享列表
        public bool ListMyShareCom()
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // Same bare "api/audit/" path as InitShareCom; only the command and the missing body
            // differ between the two calls.
            return Global.SendNewHttpsClient("api/audit/", NewHttpsCommand.listMyShareCom, null);
        }
        public void ListMyShareCom_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != (int)ReturnCode.Success)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " listMyShareCom", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
            }
            else if (dic.code == 0 || dic.code == 200)
            {
                // The old list is emptied before the field is repointed, so code still holding the
                // previous list object sees it empty rather than stale; the new list object is
                // then shared by this field and the view command.
                ShareProjectList.Clear();
                List<HttpsListShareComReturn> info = JsonHelper.FromJSON<List<HttpsListShareComReturn>>(dic.data.ToString());
                ShareProjectList = info;
                Global.SendViewCmd(ViewCmd.ListMyShareCom_Result, info);
            }
            else
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Holds the last share list from a successful ListMyShareCom_Result; failed or ignored
        /// replies leave it as it was.
        /// </summary>
        public List<HttpsListShareComReturn> ShareProjectList = new List<HttpsListShareComReturn>();


        #endregion


        /// <summary>
        /// Nothing is released here, so ShareProjectList and the other lists keep their contents
        /// after the controller is destroyed.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {

        }


    }
}
