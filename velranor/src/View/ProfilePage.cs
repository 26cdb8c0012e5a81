/*
 * Shows the signed-in user's avatar and details and lets them change the avatar or password, or
 * sign out. Each button only calls UserLoginCtr; the page changes when the matching view command
 * arrives. OpenView shows the cached avatar and asks for fresh user info. An avatar-upload event
 * repeats both steps, and a sign-out event closes the page.
 */
using System;
using System.IO;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// The signed-in user's profile: avatar upload, password change and sign-out.
    /// </summary>
    public partial class ProfilePage : BaseDialog
    {
        public ProfilePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The controller is looked up from Global on every use rather than kept in a field.
        /// </summary>
        private UserLoginCtr Ctrl => Global.GetCtr<UserLoginCtr>();

        public override void OpenView()
        {
            picture_face.Image = Global.UserData.faceIcon;
            Ctrl.GetUserInfo();
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.GetUserInfo_Result, args =>
            {
                // args[0] is the result code and args[1] the user info. If the code is 0 but
                // args[1] is not a UserInfo, the else branch runs and looks up the text for "0".
                if (args[1] is UserInfo info && (int)args[0] == 0)
                {
                    label_info.Text = "昵称: " + info.nickname + "\r\n手机: +" + info.phonecountrycode + " " + info.phonenumber + "\r\n头像: " + info.faceicon;
                }
                else
                {
                    label_info.Text = Global.MsgLang[args[0].ToString()];
                }
            });
            Listen(ViewCmd.Upload_Faceicon, args =>
            {
                picture_face.Image = Global.UserData.faceIcon;
                Ctrl.GetUserInfo();
            });
            Listen(ViewCmd.Login_ChangePassWord, args => label_msg.Text = (int)args[0] == 0 ? "密码已修改" : Global.MsgLang[args[0].ToString()]);
            Listen(ViewCmd.Login_Exit, args => Close());
        }

        private void btn_face_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "图片|*.png;*.jpg;*.jpeg;*.bmp" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The image goes up as the Base64 of its bytes, with the extension stripped of
                    // its dot and kept in its case, so "face.PNG" sends "PNG".
                    Ctrl.UploadFaceicon(Convert.ToBase64String(File.ReadAllBytes(dialog.FileName)), Path.GetExtension(dialog.FileName).TrimStart('.'));
                }
            }
        }

        private void btn_pwd_Click(object sender, EventArgs e)
        {
            label_msg.Text = string.Empty;
            // The new password is checked locally with the registration controller's rule before
            // anything is sent. A failed check stops the request and shows the message stored
            // under that key.
            if (!Global.GetCtr<UserRegisterCtrl>().IsAvailabPwd(text_newpwd.Text))
            {
                label_msg.Text = Global.MsgLang["5005"];
                return;
            }
            Ctrl.ChangePassWord(text_oldpwd.Text, text_newpwd.Text);
        }

        private void btn_exit_Click(object sender, EventArgs e)
        {
            Ctrl.ExitLogin();
        }
    }
}
