/*
 * Keeps the signed-in user's contact list and membership data, and pairs each server request with
 * a handler for its reply. The contact request methods (20001–20010) and 21002 and 21003 return
 * false without sending when the user is not logged in; 21001, 21005 and 21006 skip that check.
 * Each request passes a command, a payload object and the user-service path to
 * Global.SendHttpClient. Except for 20003, each _Result method shows an error dialog labelled with
 * its command number when resultCode is nonzero; on success most of them store the reply (contact
 * list, membership info) or forward it to the view through Global.SendViewCmd. The remaining
 * methods encode pictures as Base64 text and load avatar images through a local file cache.
 */
using System;
using System.Collections.Generic;
using velranor.Model;
using velranor.View;
using System.IO;
using System.Drawing;
using velranor.Properties;

namespace velranor.Controller
{
    /// <summary>
    /// 处理通讯录信息
    /// </summary>
    class ContactMgrCtr : BaseCtr
    {
        //用户列表数据
        public List<HttpContactDataInfo> contactData = new List<HttpContactDataInfo>();
        /// <summary>
        /// One-shot refresh flag. When it is nonzero, the next successful contact-list reply sends
        /// RefreshContact20001 to the view and resets the flag to 0; when it is 0, the list is
        /// updated without telling the view. Example: after setChangePageFlag(1) one reply triggers
        /// one refresh and sets the flag back to 0, and a later reply triggers none.
        /// </summary>
        private int needChangeDialog=0;

        //用户会员信息
        public HttpUserVipInfo vipInfo = null;

        /// <summary>
        /// No per-port state is held here, so there is nothing to release for a closing port.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {

        }

        public HttpContactDataInfo getContactDataInfoFromId(long userId)
        {
            // Returns the first entry with a matching contactsuserid, or null if there is none. It
            // only sees the list as last loaded by the 20001 reply.
            return contactData.Find(r => r.contactsuserid == userId);
        }

        public void setChangePageFlag(int flag) { needChangeDialog = flag; }
        public int getChangePageFlag() { return needChangeDialog; }

        #region 请求好友列表数据20001
        //20001
        public bool GetContactList20001()
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpUserIdInfo();
            return Global.SendHttpClient(HttpContactsCmd.GetContactList20001, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void GetContactList20001_Result(HttpContactDataListInfo dic, int resultCode, string keyId)
        {
            // On a nonzero code the dialog is shown and the previously loaded list is kept as it
            // was.
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20001", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            // Clearing happens only after both checks pass, so an error or a null reply never
            // empties the current list.
            contactData.Clear();
            for (int i = 0; i < dic.list.Count; i++)
            {
               HttpContactDataInfo data = dic.list[i];
                if (data != null)
                {
                    // Normalised so that code reading memoname can treat it as a string without a
                    // null check.
                    if (data.memoname == null)
                        data.memoname = "";
                    contactData.Add(data);
                }
            }
            // The refresh is sent only after the list has been rebuilt, so the view reads the new
            // data.
            if(getChangePageFlag()!=0)
            {
                setChangePageFlag(0);
                Global.SendViewCmd(ViewCmd.RefreshContact20001);
            }          
        }
        #endregion

        #region 好友搜索20002
        public bool SearchFriend20002(string key)
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpUserSearchInfo<string>(key);
            return Global.SendHttpClient(HttpContactsCmd.SearchFriend20002, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void SearchFriend20002_Result(HttpSearchContactInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20002", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            if (resultCode == 0)
                Global.SendViewCmd(ViewCmd.SearchContact20002_Result, dic);
        }
        #endregion

        #region 添加好友20003
        public bool AddFriend20003(long id)
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpFriendOperateInfo<long>(id);
            return Global.SendHttpClient(HttpContactsCmd.AddFriend20003, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        /// <summary>
        /// No error dialog is shown here. The reply and the raw resultCode go straight to the view,
        /// which has to handle failure codes itself.
        /// </summary>
        public void AddFriend20003_Result(HttpAddFriendResultInfo dic, int resultCode, string keyId)
        {
            Global.SendViewCmd(ViewCmd.AddFriend20003t_Result, dic, resultCode);
        }
        #endregion

        #region 新的好友列表20004
        public bool NewFriendList20004()
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpUserIdInfo();
            return Global.SendHttpClient(HttpContactsCmd.NewFriendList20004, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void NewFriendList20004_Result(HttpNewFriendResultInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20004", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            // resultCode is always 0 at this point because nonzero codes returned earlier.
            Global.SendViewCmd(ViewCmd.NewFriendList20004_Result, dic, resultCode);
        }
        #endregion

        #region 修改好友备注20005
        public bool ModifyFriendMemoname20005(long id, string name)
        {
            if (!Global.UserData.isLogin)
                return false;
            // The payload carries the friend id and the new memo name. The reply handler below
            // does not change contactData.
            object info = new HttpModifyFriend<long, string>(id, name);
            return Global.SendHttpClient(HttpContactsCmd.ModifyFriendMemoname20005, info, HttpModelCmd.CLOUDSVR_UserPath);
        }

        public void ModifyFriendMemoname20005_Result(HttpAddFriendResultInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20005", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.ModifyFriendMemoname20005_Result, dic);
        }
        #endregion

        #region 删除好友20006
        public bool DeleteFriend20006(long id)
        {
            if (!Global.UserData.isLogin)
                return false;
            // Uses the same payload type as AddFriend20003; only the command differs.
            object info = new HttpFriendOperateInfo<long>(id);
            return Global.SendHttpClient(HttpContactsCmd.DeleteFriend20006, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void DeleteFriend20006_Result(HttpAddFriendResultInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20006", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.DeleteFriend20006_Result, dic);
        }
        #endregion

        #region 确认添加好友20007
        public bool AddFriendConfirm20007(long userId, long relaId)
        {
            if (!Global.UserData.isLogin)
                return false;
            // Confirm and reject (20008) send the same two-id payload and differ only in the
            // command.
            object info = new HttpRelationshipConfrim<long, long>(userId, relaId);
            return Global.SendHttpClient(HttpContactsCmd.AddFriendConfirm20007, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void AddFriendConfirm20007_Result(HttpAddFriendResultInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20007", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.AddFriendConfirm20007_Result, dic);
        }
        #endregion

        #region 拒绝添加好友20008
        public bool AddFriendReject20008(long userId, long relaId)
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpRelationshipConfrim<long, long>(userId, relaId);
            return Global.SendHttpClient(HttpContactsCmd.AddFriendReject20008, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void AddFriendReject20008_Result(HttpAddFriendResultInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20008", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.AddFriendReject20008_Result, dic);
        }
        #endregion

        #region 已读新的好友列表消息20010
        public bool ReadNewMessage20010(long id)
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpReadNewMessage<long>(id);
            return Global.SendHttpClient(HttpContactsCmd.ReadNewMessage20010, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        /// <summary>
        /// Only failures produce output. A successful reply is not forwarded to the view.
        /// </summary>
        public void ReadNewMessage20010_Result(HttpAddFriendResultInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 20010", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
        }
        #endregion

        /// <summary>
        /// Loads the picture at picturePath and returns its bytes, re-encoded as JPEG, as a Base64
        /// string.
        /// </summary>
        public string pictureConvertToString(string picturePath, string extName)
        {
            try
            {
                // The using block disposes the bitmap even when Save or Read throws.
                using (Bitmap bt = new Bitmap(picturePath))
                {
                    MemoryStream stream = new MemoryStream();
                    // Always encoded as JPEG, whatever the source file's format.
                    bt.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    byte[] strByte = new byte[stream.Length];
                    // The stream must be rewound after Save; reading from the end position would
                    // copy nothing.
                    stream.Position = 0;
                    stream.Read(strByte, 0, (int)stream.Length);
                    stream.Close();
                    stream.Dispose();
                    bt.Dispose();
                    // Base64 turns every 3 bytes into 4 characters, so a 3,000-byte JPEG becomes a
                    // 4,000-character string.
                    return Convert.ToBase64String(strByte);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing or unreadable image file, is logged and yields an
                // empty string, so callers must check for empty rather than catch.
                Global.SetExceptionMsg(ex, ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the built-in default avatar when there is no user or no faceicon string.
        /// Otherwise it returns whatever getUserFaceiconFromUrl produces in place of the default.
        /// </summary>
        public Image getUserFaceicon(HttpContactDataInfo userInfo)
        {
            Image image = Properties.Resources.btn_User_Nlogin;
            if (userInfo == null)
                return image;
            if (userInfo.faceicon != null && userInfo.faceicon.Length > 0)
            {
                image = getUserFaceiconFromUrl(userInfo.faceicon);
            }
            return image;
        }

        /// <summary>
        /// Returns the image for url from the local picture cache, or downloads it and saves it to
        /// the cache. Returns null for a null or empty url.
        /// </summary>
        public Image getUserFaceiconFromUrl(string url)
        {
            if (url == null || url.Length == 0)
                return null;
            // A url that names an existing local directory has no file name to cache, so null is
            // returned.
            if (Directory.Exists(url))
                return null;
            string picName = Path.GetFileName(url);
            // The cache key is the file name only: "faces/u1/a.png" and "faces/u2/a.png" both map
            // to localPicturePath() + "a.png". The path is joined by plain concatenation, so
            // localPicturePath() must end with a directory separator.
            string localPath = Global.GetCtr<FileCtr>().localPicturePath() + picName;
            Image image = null;
            if (FileHelper.IsExistFile(localPath))
            {
                image = Global.GetImageFromPath(localPath);
            }
            else
            {
                // On a cache miss the image is downloaded. Only a successful download is written
                // to localPath, so the next call reads it from disk.
                bool isSuccess = Global.SendGetHttpImage(url, out image);
                if (isSuccess)
                {
                    image.Save(localPath);
                }
            }
            return image;
        }

        #region 获取系统服务器会员价格列表21001
        /// <summary>
        /// There is no login check here, so this is sent whether or not a user is logged in.
        /// </summary>
        public bool GetVipPackage21001()
        {
            object info = new HttpUserIdInfo();
            return Global.SendHttpClient(HttpVipsCmd.GetVipPackage21001, info, HttpModelCmd.CLOUDSVR_UserPath);
        }

        public void GetVipPackage21001_Result(List<HttpVipPackageInfo> dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 21001", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.GetVipPackage21001_Result, dic);
        }
        #endregion

        #region 获取会员信息21002
        public bool GetUserVipInfo21002()
        {
            if (!Global.UserData.isLogin)
                return false;
            object info = new HttpUserIdInfo();
            return Global.SendHttpClient(HttpVipsCmd.GetUserVipInfo21002, info, HttpModelCmd.CLOUDSVR_UserPath);
        }
        public void GetUserVipInfo21002_Result(HttpUserVipInfo dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                // On failure the membership flag is cleared and the login flag set to false before
                // the view is told. The reply passed to the view may be null here.
                if (vipInfo != null)
                    vipInfo.isvip = 0;
                Global.UserData.isLogin = false;
                Global.SendViewCmd(ViewCmd.GetUserVipInfo21002_Result, dic);
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 21002", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            // Stored before notifying the view, so handlers of the view command can read vipInfo.
            vipInfo = dic;
            Global.SendViewCmd(ViewCmd.GetUserVipInfo21002_Result, dic);
        }
        #endregion

        #region 从会员套餐获取二维码21003
        public bool GetQRCodeFromVipPackage21003(long id, float price)
        {
            if (!Global.UserData.isLogin)
                return false;
            // The payload holds the chosen package id and its price.
            object info = new HttpVipPackageOrderInfo<long, float>(id, price);
            return Global.SendHttpClient(HttpVipsCmd.GetQRCodeFromVipPackage21003, info, HttpModelCmd.CLOUDSVR_UserPath);
        }

        public void GetQRCodeFromVipPackage21003_Result(HttpQRCodeFromVipPack dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 21003", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.GetQRCodeFromVipPackage21003_Result, dic);
        }
        #endregion

        #region 支付成功列表21004
        /// <summary>
        /// Only failures produce output here. A successful reply is not stored or forwarded.
        /// </summary>
        public void GetPaySuccessList21004_Result(HttpPayOrderList dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 21004", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
        }
        #endregion

        #region 获取团队套餐21005
        /// <summary>
        /// Like 21001 and 21006, this is sent without a login check.
        /// </summary>
        public bool GetTeamPackage21005()
        {
            object info = new HttpUserIdInfo();
            return Global.SendHttpClient(HttpVipsCmd.GetTeamPackage21005, info, HttpModelCmd.CLOUDSVR_UserPath);
        }

        public void GetTeamPackage21005_Result(HttpVipPackageList dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 21005", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.GetTeamPackage21005_Result, dic);
        }
        #endregion

        #region 从团队信息获取支付二维码21006
        public bool GetPayQRCodeFromTeamInfo21006(long vipId, long personCount)
        {
            // The payload holds the membership package id and the number of team members.
            object info = new HttpTeamPackageOrderInfo<long, long>(vipId, personCount);
            return Global.SendHttpClient(HttpVipsCmd.GetPayQRCodeFromTeamInfo21006, info, HttpModelCmd.CLOUDSVR_UserPath);
        }

        public void GetPayQRCodeFromTeamInfo21006_Result(HttpQRCodeFromVipPack dic, int resultCode, string keyId)
        {
            if (0 != resultCode)
            {
                MessageBoxDialog msgForm = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgForm.ShowMessage(Global.MsgLang["Error"] + " 21006", Global.MsgLang[resultCode.ToString()]);
                msgForm.ShowDialog();
                return;
            }
            if (dic == null) return;
            Global.SendViewCmd(ViewCmd.GetPayQRCodeFromTeamInfo21006_Result, dic);
        }
        #endregion
    }
}
