using EDA_Frame.Oss;
using System;
using System.IO;
using System.Windows.Forms;
using velranor.Interface;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// A window of the program: it listens for its view commands while it is open.
    /// </summary>
    public class BaseDialog : Form, IView
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetLang();
            RegisterListen();
            OpenView();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            CloseView();
            RemoveListen();
            base.OnFormClosed(e);
        }

        public virtual void RegisterListen()
        {
        }

        public virtual void RemoveListen()
        {
            Global.RemoveViewListen(this);
        }

        public virtual void OpenView()
        {
        }

        public virtual void CloseView()
        {
        }

        public virtual void SetLang()
        {
        }

        /// <summary>
        /// A file the user picks, or null when the dialog is cancelled.
        /// </summary>
        protected string PickFile()
        {
            using (var dialog = new OpenFileDialog())
            {
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Stores the file with the upload token that came for it, under the token's folder and
        /// the file's name.
        /// </summary>
        protected internal static OssUploadFileInfo UploadWithToken(HttpFileCheckAndGetTokenResult token, string file, string key = "", string oldMd5 = "")
        {
            return new AliyunOSSHelper().UploadResWithTokten(token.secretToken.endpoint, token.secretToken.accessKeyId, token.secretToken.accessKeySecret, token.secretToken.securityToken,
                file, token.fileUploadParam.ossFilename + Path.GetFileName(file), token.fileUploadParam.bucketName, token.fileUploadParam.demoPic, key, oldMd5);
        }

        /// <summary>
        /// Shows each item of list by its member (the models keep their values in fields, which
        /// DisplayMember does not read).
        /// </summary>
        protected static void ShowMember(ListControl list, string member)
        {
            list.FormattingEnabled = true;
            list.Format += (s, e) => e.Value = e.ListItem.GetType().GetField(member)?.GetValue(e.ListItem) ?? e.ListItem.GetType().GetProperty(member)?.GetValue(e.ListItem) ?? e.Value;
        }

        /// <summary>
        /// Listens for cmd while this window is open.
        /// </summary>
        protected void Listen(ViewCmd cmd, Action<object[]> listen)
        {
            Global.AddViewListen(cmd, this, listen);
        }
    }
}
