using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace velranor
{
    public static class CheckNet
    {
        /// <summary>
        /// Whether this machine has a network connection up.
        /// </summary>
        public static bool IsConnectInternet()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }
    }

    public static class Validate
    {
        /// <summary>
        /// An 11-digit mainland mobile number starting with 1.
        /// </summary>
        public static bool IsValidMobile(string phone)
        {
            return phone != null && Regex.IsMatch(phone, @"^1\d{10}$");
        }

        /// <summary>
        /// 2 to 20 letters, digits, underscores or CJK characters.
        /// </summary>
        public static bool IsValidUserName(string name)
        {
            return name != null && Regex.IsMatch(name, @"^[\w\u4e00-\u9fa5]{2,20}$");
        }
    }

    /// <summary>
    /// Finding the running copy's window and posting it a message. Where user32 is absent (Mono
    /// on Linux) there is no window to find.
    /// </summary>
    public static class User32API
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindowNative(string className, string windowName);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessageNative(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static IntPtr FindWindow(string className, string windowName)
        {
            try
            {
                return FindWindowNative(className, windowName);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                return PostMessageNative(hWnd, msg, wParam, lParam);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
