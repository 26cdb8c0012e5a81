/*
 * Keeps the signed-in user's profile and session state. UserInfo holds profile and
 * identity-verification fields. UserData wraps it with id, session, tokens, login flags, balance,
 * avatar image and VIP data. UploadFaceiconResult carries the URL returned by an avatar upload.
 * Each new UserData starts with isLogin false and the Tab_user resource image as its avatar.
 */
using System;
using System.Drawing;

namespace velranor.Model
{
    //用户基本信息
    public class UserInfo
    {
        //真实姓名
        public string truename = string.Empty;
        //昵称
        public string nickname = string.Empty;
        //头像地址
        public string faceicon = string.Empty;

        //自我简介
        public string signature = string.Empty;
        //性别，默认0无性别，1男，2女
        public long sex = 0;
        //电话国家代码
        public string phonecountrycode = string.Empty;
        //电话号码
        public string phonenumber = string.Empty;
        //邮箱
        public string email = string.Empty;
        //出生日期（字符串格式“1990-10-10”）
        public string birthday = string.Empty;
        //身份证信息
        public string idcard = string.Empty;
        //收款银行账户
        public string bankaccount = string.Empty;

        //实名认证状态(0未提交,1审核未通过,2已经通过)
        public int signstate = 0;
        //审核结果说明
        public string errormsg = string.Empty;
    }

    //用户数据
    public class UserData
    {
        //http传送的ID
        public long userid = 0;
        //http传送的Session
        public string sessionId = string.Empty;
        //自动登陆Token
        public string autoLoginToken = string.Empty;
        //用户密码
        public string password = String.Empty;
        //是否真正登陆成功
        public bool isLogin = false;
        //是否允许记住登陆，本地用户选择（如果是记着的，还退出的，每次登陆都要这样）
        public bool isRemberLogin = false;
        //当前用户余额
        public float balance = 0;
        //当前用户头像
        public Image faceIcon = Properties.Resources.Tab_user;
        //本地保存的用户信息
        public UserInfo userInfo = new UserInfo();
        //会员信息
        public NewHttpsLogin_DataVip vip = new NewHttpsLogin_DataVip();
    }

    //上传头像返回结果
    public class UploadFaceiconResult
    {
        /// <summary>
        /// Only the URL; the avatar image held in UserData.faceIcon is a separate Image object.
        /// </summary>
        public string url = string.Empty;
    }
}
