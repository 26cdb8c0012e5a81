/*
 * Intercepts window messages before dispatch: a message with id 33008 is consumed and calls
 * activeWindows on the main form when one exists, and every other message passes through.
 */
using velranor.Properties;
using System.Windows.Forms;
using SkiaSharp;


namespace velranor.Controller
{
    public class MsgFilter : IMessageFilter
    {
        public bool PreFilterMessage(ref Message m)
        {
            bool bMessageHandled = false;

            if (m.Msg == 33008)
            {
                if (Global.mainForm != null)
                {
                    Global.mainForm.activeWindows();
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
