using System;
using System.IO;

namespace DranoTro
{
    /// <summary>
    /// Where the library keeps the projects it saves.
    /// </summary>
    public static class DranoTroDsn
    {
        public static string GetProjectsPath()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
