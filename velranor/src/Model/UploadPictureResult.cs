/*
 * Holds the url returned for an uploaded picture, empty until set.
 */
namespace velranor.Model
{
    public class UploadPictureResult
    {
        public string url = string.Empty;
    }
}
