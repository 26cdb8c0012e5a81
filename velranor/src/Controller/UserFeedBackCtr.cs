/*
 * Turns an image file into Base64 text by re-encoding it as JPEG in memory. Any failure is passed
 * to Global.SetExceptionMsg and gives an empty string.
 */
using velranor.Model;
using velranor.Properties;
using velranor.View;
using System.IO;
using System.Windows.Forms;

namespace velranor.Controller
{
    public class UserFeedBackCtr : BaseCtr
    {

        public void SubmitFeedBack()
        {
        }


        public void SubmitFeedBack_Result(string problemDesc, string name, string Contact, System.Drawing.Image[] imgs)
        {
        }

        /// <summary>
        /// The Base64 text holds JPEG bytes whatever format the source file had; on any exception
        /// the result is "".
        /// </summary>
        public string GetBase64FromImage(string imagefile)
        {
            string strbaser64 = "";
            try
            {
                using System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(imagefile);//Image变量保存Bitmap图片
                MemoryStream ms = new MemoryStream();//创建内存流
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);//把Image变量的图片memoryStream格式保存到内存中
                byte[] arr = new byte[ms.Length];
                // Save leaves the stream at its end, so the position is reset to 0 before reading
                // it back into the array.
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                strbaser64 = System.Convert.ToBase64String(arr);//把数组形式的图片转为base64
            }
            catch (System.Exception ex)
            {
                Global.SetExceptionMsg(ex, ex.ToString());
            }
            return strbaser64;
        }

        public override void DestroyCtr(int ClientPort)
        {
        }
    }
}
