using System.IO;
using System.Text;

public static class FileHelper
{
    public static bool IsExistFile(string path)
    {
        return File.Exists(path);
    }

    public static void CreateFile(string path)
    {
        File.Create(path).Dispose();
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// The file's text, or an empty string when the file does not exist.
    /// </summary>
    public static string FileToString(string path)
    {
        return FileToString(path, Encoding.Default);
    }

    public static string FileToString(string path, Encoding encoding)
    {
        return File.Exists(path) ? File.ReadAllText(path, encoding) : string.Empty;
    }
}
