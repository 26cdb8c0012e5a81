/*
 * A text element on a schematic page: PartData plus its string.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    /// <summary>
    /// 文字对象
    /// </summary>
    public class SchTextGraph : PartData
    {
        public string Text = string.Empty;

        public SchTextGraph() { }

    }
}
