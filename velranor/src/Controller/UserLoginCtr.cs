/*
 * Runs account login, logout, password change, avatar upload and the WeChat code request. Each
 * action sends a request through Global.SendHttpClient or Global.SendNewHttpsClient. A matching
 * *_Result method handles the reply, updates state and notifies the view through
 * Global.SendViewCmd. Two user records are kept: CurUserInfo, a UserData whose session id goes to
 * HttpClient, and CurrentUserInfo, whose token goes to NewHttpsClient. ChangePassWord must come
 * before ChangePassWord_Result, because the handler reads the password that the request stored.
 */
using velranor.Model;
using velranor.Controller;
using velranor.Properties;
using velranor.View;
using EDA_Frame.HttpClient;
using EDA_Frame.NewHttpClient;
using EDA_Frame.WebSocket;
using System.Threading;

namespace velranor.Controller
{
    public class UserLoginCtr : BaseCtr
    {
        /// <summary>
        /// Does nothing when offline; otherwise opens a session on both HTTP clients, both
        /// reporting to processSessionCallback.
        /// </summary>
        public void InitSession()
        {
            if (CheckNet.IsConnectInternet())
            {
                HttpClient.getInstance().SendHttp(HttpServiceUrlEnum.apiaccount, "InitSession", new { }, "", processSessionCallback, 0);
                NewHttpsClient.getInstance().InitSession(processSessionCallback);
            }
        }

        private void processSessionCallback(string actionId, string resultStr, int resultCode, string keyId)
        {
        }

        public UserData CurUserInfo { get; } = new UserData();

        public void NeedRelogin()
        {
            if (CurUserInfo.isLogin == false) return;

            // An anonymous type takes its members' names, so the request carries fields named
            // phonenumber and password.
            var pars = new { CurUserInfo.userInfo.phonenumber, CurUserInfo.password };
            Global.SendHttpClient(HttpAccountCmd.Login, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);
        }

        /// <summary>
        /// The control is locked and the credentials are stored in CurUserInfo before any reply
        /// arrives. The login then goes to both services, the new one with the country code fixed
        /// at "86".
        /// </summary>
        public void Login(string phone, string pwd, bool remeber)
        {

            Global.SendViewCmd(ViewCmd.Lock_Control, new object[] { false });

            CurUserInfo.isRemberLogin = remeber;
            CurUserInfo.password = pwd;
            CurUserInfo.userInfo.phonenumber = phone;
            var pars = new { phonenumber = phone, password = pwd };
            Global.SendHttpClient(HttpAccountCmd.Login, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);

            var parass = new { phonecountrycode = "86", phonenumber = phone, password = pwd };
            Global.SendNewHttpsClient("api/", NewHttpsAccountCmd.login, parass, 0);
            // The control is unlocked after 4 seconds on a background thread, whether or not a
            // login reply has arrived.
            new Thread(() => {
                Thread.Sleep(4000);
                Global.SendViewCmd(ViewCmd.Lock_Control, new object[] { true });
            }).Start();
        }

        /// <summary>
        /// A nonzero arg resets HttpClient info and the session and passes the failure to the view.
        /// For 0, a NewHttps_Return is parsed into CurrentUserInfo and anything else is treated as
        /// a UserData.
        /// </summary>
        public void Login_Result(int arg, object obj)
        {
            if (arg != 0)
            {
                HttpClient.getInstance().InitHttpClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion());
                Global.GetCtr<UserLoginCtr>().InitSession();
                Global.SendViewCmd(ViewCmd.Login_Update, new object[] { arg, obj });
                return;
            }
            NewHttps_Return userNewData = obj as NewHttps_Return;
            if (null != userNewData)
            {
                if (userNewData == null)
                {
                    return;
                }
                // Both 0 and 200 count as success; a code such as 401 returns without updating
                // state or the view.
                if (userNewData.code != 0 && userNewData.code != 200)
                {
                    return;
                }
                NewHttpsLogin_Data user = JsonHelper.FromJSON<NewHttpsLogin_Data>(userNewData.data.ToString());
                Global.GetCtr<UserLoginCtr>().SetUserData(user);
                Global.SendViewCmd(ViewCmd.Login_Update, new object[] { arg, obj });
            }
            else
            {
                // A result that is neither type returns here with no view update.
                UserData user = obj as UserData;
                if (user == null)
                {
                    return;
                }

                user.isLogin = true;
                Global.GetCtr<UserLoginCtr>().SetUserData(user);
                Global.SendViewCmd(ViewCmd.Login_Update, new object[] { arg, obj });
            }
        }

        public NewHttpsLogin_Data CurrentUserInfo = null;
        /// <summary>
        /// The value is stored even when null. An avatar longer than one character is fetched as an
        /// icon, and the token is handed to NewHttpsClient.
        /// </summary>
        public void SetUserData(NewHttpsLogin_Data returnData)
        {
            CurrentUserInfo = returnData;
            if (CurrentUserInfo == null)
            {
                return;
            }
            if (CurrentUserInfo.user.avatar != null && CurrentUserInfo.user.avatar.Length > 1)
            {
                CurrentUserInfo.user.faceIcon = Global.GetCtr<ContactMgrCtr>().getUserFaceiconFromUrl(CurrentUserInfo.user.avatar);
            }
            NewHttpsClient.getInstance().SetToken(CurrentUserInfo.token);
        }
        /// <summary>
        /// Fields are copied into the existing CurUserInfo because the property has no setter.
        /// Holders of that reference see the change, and fields not copied here, such as password
        /// and isRemberLogin, keep their values.
        /// </summary>
        public void SetUserData(UserData userData)
        {
            CurUserInfo.userid = userData.userid;
            CurUserInfo.sessionId = userData.sessionId;
            CurUserInfo.isLogin = userData.isLogin;
            CurUserInfo.autoLoginToken = userData.autoLoginToken;

            CurUserInfo.userInfo.nickname = userData.userInfo.nickname;
            CurUserInfo.userInfo.truename = userData.userInfo.truename;
            CurUserInfo.userInfo.signature = userData.userInfo.signature;
            CurUserInfo.userInfo.faceicon = userData.userInfo.faceicon;
            CurUserInfo.userInfo.email = userData.userInfo.email;
            CurUserInfo.userInfo.birthday = userData.userInfo.birthday;
            CurUserInfo.userInfo.sex = userData.userInfo.sex;
            CurUserInfo.userInfo.phonecountrycode = userData.userInfo.phonecountrycode;
            CurUserInfo.userInfo.phonenumber = userData.userInfo.phonenumber;

            HttpClient.getInstance().SetSession(CurUserInfo.sessionId);
            // The default icon is set first and replaced only when a face icon URL longer than one
            // character is present.
            CurUserInfo.faceIcon = Resources.Tab_user_login;
            if (CurUserInfo.userInfo.faceicon != null && CurUserInfo.userInfo.faceicon.Length > 1)
            {
                CurUserInfo.faceIcon = Global.GetCtr<ContactMgrCtr>().getUserFaceiconFromUrl(Global.UserData.userInfo.faceicon);
            }
        }

        public void GetUserInfo()
        {
            if (CurUserInfo.isLogin == false) return;

            var pars = new { };
            Global.SendHttpClient(HttpAccountCmd.GetUserInfo, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);
        }

        public void GetUserInfo_Result(UserInfo dic, int resultCode, string keyId)
        {
            Global.SendViewCmd(ViewCmd.GetUserInfo_Result, new object[] { resultCode, dic });
        }

        public void ExitLogin()
        {
            // The WebSocket client is flagged as exiting before the cancel request goes out.
            WebSocketClient.getInstance().setExitFlag(1);
            var pars = new { };
            Global.SendHttpClient(HttpAccountCmd.Cancel, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);
        }
        /// <summary>
        /// initFlag is reset whatever the result. Only on 0 is the user cleared by copying an empty
        /// UserData, auto-login turned off in the saved config, the view told and a new session
        /// opened.
        /// </summary>
        public void ExitLogin_Result(int resultCode)
        {
            Global.initFlag = EnumInitFlag.Begin;
            if (resultCode == 0)
            {
                SetUserData(new UserData());
                Global.AppCfg.AutoLogin = "0";
                AppConfig.getInstance().Save();
                Global.UserData.isLogin = false;
                Global.SendViewCmd(ViewCmd.Login_Exit);
                InitSession();
            }
        }


        /// <summary>
        /// An identical old and new password returns without a request or a view message. A second
        /// call before the reply overwrites newPassword.
        /// </summary>
        public void ChangePassWord(string oldpassword, string newpassword)
        {
            if (oldpassword == newpassword) return;

            newPassword = newpassword;
            var pars = new { oldpassword, newpassword };
            Global.SendHttpClient(HttpAccountCmd.ChangePassWord, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);
        }

        private string newPassword;

        public void ChangePassWord_Result(int resultCode)
        {
            // The new password is the one a re-login, and the remembered sign-in of this user, use
            // from now on.
            if (resultCode == 0)
            {
                CurUserInfo.password = newPassword;
                // The saved password changes only when password remembering is "1" and the saved
                // user is this phone number.
                if (Global.AppCfg.RememberPwd == "1" && Global.AppCfg.User == CurUserInfo.userInfo.phonenumber)
                {
                    Global.AppCfg.Pwd = newPassword;
                    AppConfig.getInstance().Save();
                }
            }
            Global.SendViewCmd(ViewCmd.Login_ChangePassWord, new object[] { resultCode });
        }

        public void UploadFaceicon(string picData, string extName)
        {
            // Empty values send nothing; a null argument throws at .Length.
            if (picData.Length == 0 || extName.Length == 0) return;

            var pars = new { picdata = picData, extname = extName };
            Global.SendHttpClient(HttpAccountCmd.UploadFaceicon, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);
        }

        /// <summary>
        /// A nonzero result leaves the state and the view untouched.
        /// </summary>
        public void UploadFaceicon_Result(int resultCode, UploadFaceiconResult userData)
        {
            if (resultCode != 0) return;

            CurUserInfo.userInfo.faceicon = userData.url;
            CurUserInfo.faceIcon = Global.GetCtr<ContactMgrCtr>().getUserFaceiconFromUrl(userData.url);
            Global.SendViewCmd(ViewCmd.Upload_Faceicon, new object[] { resultCode, userData });
        }

        public void WxWebGetCode()
        {
            // A GET request with no parameters.
            Global.SendGetHttpClient(HttpAccountCmd.WxWebGetCode, null, 0);
        }



        public void WxWebGetCode_Result(WxWebGetCodeInfo dic, int resultCode, string keyId)
        {
            Global.SendViewCmd(ViewCmd.WxGetCode, new object[] { resultCode, dic });
        }

        /// <summary>
        /// Returns whatever SendNewHttpsClient reports for sending the session to the wxlogin
        /// command.
        /// </summary>
        public bool wxlogin(string session)
        {
            var pars = new { session };
            return Global.SendNewHttpsClient("api/", NewHttpsAccountCmd.wxlogin, pars, 0);
        }

        public override void DestroyCtr(int ClientPort)
        {
        }
    }
}
