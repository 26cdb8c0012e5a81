/*
 * An ellipse element: PartData plus its X and Y radii.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    /// <summary>
    /// 椭圆图形
    /// </summary>
    public class SchEllipseGraph : PartData
    {
        public float RadiusX;
        public float RadiusY;
        public SchEllipseGraph() { }
    }
}
