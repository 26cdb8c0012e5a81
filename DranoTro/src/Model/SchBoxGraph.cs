/*
 * A box element: PartData plus separate X and Y radius values.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class SchBoxGraph : PartData
    {
        public float RadiusX;
        public float RadiusY;

        public SchBoxGraph() { }
    }
}
