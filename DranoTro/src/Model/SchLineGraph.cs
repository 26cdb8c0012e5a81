/*
 * A line element: PartData plus the net name it carries, empty by default.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class SchLineGraph : PartData
    {
        [DefaultValue("")]
        public string NetName = string.Empty;
        public SchLineGraph() { }
    }
}
