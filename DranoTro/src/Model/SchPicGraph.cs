/*
 * A picture element: PartData plus the picture's type and its content, both stored as strings.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class SchPicGraph : PartData
    {
        /// <summary>
        /// 图片对象
        /// </summary>
        public string PicType = string.Empty;
        public string Pic = string.Empty;

        public SchPicGraph() { }

    }
}
