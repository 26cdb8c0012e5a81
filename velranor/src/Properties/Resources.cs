using System.Drawing;

namespace velranor.Properties
{
    /// <summary>
    /// The program's images. The art is not part of this source: each is a blank placeholder of
    /// its size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Tab_user => Blank(48, 48);
        internal static Bitmap Tab_user_login => Blank(48, 48);
        internal static Bitmap btn_User_Nlogin => Blank(48, 48);
        internal static Bitmap btn_Close => Blank(30, 30);
        internal static Bitmap btn_Close_1 => Blank(30, 30);

        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }
    }
}
