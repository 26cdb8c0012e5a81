/*
 * Runs the WeChat sign-in dialog through controller messages. OpenView asks UserLoginCtr for a
 * login code. The WxGetCode listener then either shows that code as a QR image, opens registration
 * for an unregistered WeChat user and then requests a fresh code, or shows the localized message
 * for the status. The dialog closes with OK once Login_Update finds the user logged in.
 */
using System;
using System.Windows.Forms;
using QRCoder;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// Sign in with WeChat: a QR code to scan; a scan of an account not yet registered leads to
    /// the registration for that WeChat user.
    /// </summary>
    public partial class WxLoginPage : BaseDialog
    {
        public WxLoginPage()
        {
            InitializeComponent();
        }

        public override void OpenView()
        {
            Global.GetCtr<UserLoginCtr>().WxWebGetCode();
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.WxGetCode, args =>
            {
                // Status 0 with code info draws the url as a QR code at 4 pixels per module with
                // error correction level Q.
                if (args[1] is WxWebGetCodeInfo code && (int)args[0] == 0)
                {
                    using (var generator = new QRCodeGenerator())
                    using (var qr = new QRCode(generator.CreateQrCode(code.url, QRCodeGenerator.ECCLevel.Q)))
                    {
                        picture_qr.Image = qr.GetGraphic(4);
                    }
                    label_msg.Text = "请用微信扫码 (" + code.code + ")";
                }
                else if (args[1] is WxGetAccessTokenInfo wxInfo)
                {
                    label_msg.Text = "该微信未注册";
                    using (var page = new RegisterPage(wxInfo))
                    {
                        page.ShowDialog(this);
                    }
                    // A fresh code is requested once registration closes, whatever its result, so
                    // a scannable code is shown again.
                    Global.GetCtr<UserLoginCtr>().WxWebGetCode();
                }
                else
                {
                    label_msg.Text = Global.MsgLang[args[0].ToString()];
                }
            });
            Listen(ViewCmd.Login_Update, args =>
            {
                if (Global.UserData.isLogin)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            });
        }
    }
}
