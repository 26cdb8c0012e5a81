/*
 * Shows a fixed-size modal message with one OK button, centred on the main window, and logs every
 * message first. The constructor sets a title from the type and lays out the label and button.
 * ShowMessage can then replace both title and text. ShowDialog shows nothing and returns
 * DialogResult.None when the main form is missing, disposed or has no handle; otherwise it runs
 * the modal call on the main form's thread.
 */
using System.Drawing;
using System.Windows.Forms;

namespace velranor.View
{
    public enum MessageBoxType
    {
        Error_Mesage,
        Tip_Mesage
    }

    /// <summary>
    /// A message for the user, shown modally over the main window whatever thread asks for it.
    /// With no main window on screen the message goes to the log only.
    /// </summary>
    public class MessageBoxDialog : Form
    {
        private readonly Label label_msg = new Label();
        private readonly Button btn_Enter = new Button();

        public MessageBoxDialog(MessageBoxType type)
        {
            // This is only the default title; ShowMessage overwrites it.
            Text = type == MessageBoxType.Error_Mesage ? "错误" : "提示";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 150);
            MaximizeBox = false;
            MinimizeBox = false;
            label_msg.Location = new Point(12, 12);
            label_msg.Size = new Size(336, 90);
            btn_Enter.Text = "确定";
            btn_Enter.Location = new Point(270, 112);
            btn_Enter.DialogResult = DialogResult.OK;
            // Pressing Enter clicks the button, which closes the dialog with DialogResult.OK.
            AcceptButton = btn_Enter;
            Controls.Add(label_msg);
            Controls.Add(btn_Enter);
        }

        public void ShowMessage(string title, string msg)
        {
            Text = title;
            label_msg.Text = msg;
        }

        /// <summary>
        /// This hides Form.ShowDialog rather than overriding it, so the logging and thread handling
        /// apply only when the call is made through a MessageBoxDialog-typed reference.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            APPDebug.Log("Message: " + Text + ": " + label_msg.Text);
            Form main = Global.mainForm;
            // Control.Invoke needs the target control's handle to exist, so without a usable main
            // form the message stays in the log only.
            if (main == null || main.IsDisposed || !main.IsHandleCreated)
            {
                return DialogResult.None;
            }
            if (main.InvokeRequired)
            {
                // Invoke blocks the calling thread until the dialog on the UI thread closes. It
                // returns the result boxed as object, so it is cast back.
                return (DialogResult)main.Invoke(new System.Func<DialogResult>(() => base.ShowDialog(main)));
            }
            return base.ShowDialog(main);
        }
    }
}
