/*
 * Two WinForms controls that render DranoTro models with SkiaSharp and hand the result to GDI+
 * through a PNG round trip. SchViewer shows the page of a schematic project picked by PageNum. In
 * SymMouse mode it selects the parts under a click by inverting the page fit. PcbViewer keeps a
 * Zoom array that StartSymbolAlg fits to the footprint box on each resize, passes it to
 * DrawToLayer when painting, and inverts it on a click to pick through SelByPoint. Both viewers
 * flip the y axis between screen and model. The property panel classes have no members.
 */
using DranoTro;
using DranoTro.Model;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace velranor.View
{
    /// <summary>
    /// What a click in a viewer does: pick in the main area, or only show in the preview.
    /// </summary>
    public enum SchEditModel
    {
        SymMouse,
        SymViewer
    }

    public enum PCBEditModel
    {
        SymMouse,
        SymViewer
    }

    /// <summary>
    /// Shows a page of a symbol or design as DranoTro draws it; in SymMouse mode a click selects
    /// the shapes under the mouse.
    /// </summary>
    public class SchViewer : Control
    {
        /// <summary>
        /// Holds what DsnGlobal.GetPagesViewData returned for the assigned project, and every paint
        /// and click reads its pages from this.
        /// </summary>
        private SchProject project;
        private List<object> mouseObjs = new List<object>();
        private List<object> selObjs = new List<object>();

        public SchViewer()
        {
            SetStyle(ControlStyles.Selectable, true);
        }

        public SchProject schProject
        {
            get => project;
            set
            {
                // A null project clears the view; otherwise the page view data is built here, once
                // per assignment.
                project = value == null ? null : DsnGlobal.GetPagesViewData(value);
                Invalidate();
            }
        }

        public SchEditModel EditModel { get; set; }
        public bool IsSymSel { get; set; }
        public bool IsToGrid { get; set; }
        public bool ShowGrid { get; set; }
        public int PageNum { get; set; }
        public List<object> MouseObjs { get => mouseObjs; set => mouseObjs = value ?? new List<object>(); }
        public List<object> SelObjs { get => selObjs; set => selObjs = value ?? new List<object>(); }

        /// <summary>
        /// Null when no project is set or PageNum is past the last page, so painting and clicking
        /// then do nothing.
        /// </summary>
        private SchPageData Page => project != null && PageNum < project.Pages.Count ? project.Pages[PageNum] : null;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A zero-size control or an empty page box draws nothing.
            if (Page != null && Width > 0 && Height > 0 && !Page.Bbox.IsEmpty)
            {
                using (SKBitmap bitmap = Page.GetBitmap(Width, Height, new SKColor(BackColor.R, BackColor.G, BackColor.B)))
                {
                    e.Graphics.DrawImage(ToImage(bitmap), 0, 0);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (EditModel == SchEditModel.SymMouse && Page != null && !Page.Bbox.IsEmpty)
            {
                // The page point under the mouse, by the same fit as SchPageData.GetBitmap.
                SKRect box = Page.Bbox;
                float scale = Math.Min(Width / box.Width, Height / box.Height) / 2;
                // Example: a 400×200 control and a 100×50 box centered on the origin give scale
                // min(4,4)/2 = 2, so a click at (200,100) maps to (100−100, −(50−50)) = (0,0), the
                // box center. The result is negated because screen y grows downward.
                var at = new SKPoint(e.X / scale - (Width / 2 / scale - box.MidX), -(e.Y / scale - (Height / 2 / scale + box.MidY)));
                // The selection is replaced, not extended, by the parts whose IsInbox accepts a
                // square reaching 2 page units on each side of the point. A miss gives an empty
                // list.
                SelObjs = Page.Parts.Where(p => p.IsInbox(new SKRect(at.X - 2, at.Y - 2, at.X + 2, at.Y + 2))).Cast<object>().ToList();
            }
            base.OnMouseDown(e);
        }

        internal static Image ToImage(SKBitmap bitmap)
        {
            using (SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100))
            {
                // The MemoryStream stays open because a GDI+ Bitmap reads from its source stream
                // for as long as it lives.
                return new Bitmap(new MemoryStream(png.ToArray()));
            }
        }
    }

    /// <summary>
    /// Shows a footprint's layers as DranoTro draws them (PcbData.DrawToLayer); in SymMouse mode a
    /// click selects with its picking.
    /// </summary>
    public class PcbViewer : Control
    {
        private PcbData pcb;
        private List<object> mouseObjs = new List<object>();
        private List<object> selObjs = new List<object>();

        public PcbViewer()
        {
            SetStyle(ControlStyles.Selectable, true);
        }

        public PcbData pcbData
        {
            get => pcb;
            set
            {
                pcb = value;
                Invalidate();
            }
        }

        public PCBEditModel EditModel { get; set; }
        /// <summary>
        /// The unit values are shown and converted in: "mm" or "mils".
        /// </summary>
        public string unit { get; set; } = "mm";
        /// <summary>
        /// Scale, then the translation in scaled units, as PcbData.DrawToLayer takes it.
        /// </summary>
        public float[] Zoom { get; set; } = new float[] { 1f, 0f, 0f, 1f, 15f };
        public float Grid { get; set; }
        public bool IsCanEdit { get; set; }
        public bool IsSymSel { get; set; }
        public bool IsToGrid { get; set; }
        public bool ShowGrid { get; set; }
        public List<object> MouseObjs { get => mouseObjs; set => mouseObjs = value ?? new List<object>(); }
        public List<object> SelObjs { get => selObjs; set => selObjs = value ?? new List<object>(); }

        /// <summary>
        /// A length written with its unit ("0.254mm", "10mils") in this viewer's unit.
        /// </summary>
        public float UnitConv(string value)
        {
            string text = value.Trim();
            bool mils = text.EndsWith("mils") || text.EndsWith("mil");
            // TrimEnd strips any trailing run of m, i, l and s, so both "0.254mm" and "10mils"
            // leave only the number. Parsing is culture-invariant, and text that is not a number
            // throws.
            float number = float.Parse(text.TrimEnd('m', 'i', 'l', 's'), System.Globalization.CultureInfo.InvariantCulture);
            float mm = mils ? number * 0.0254f : number;
            // Example: "10mils" gives 10 × 0.0254 = 0.254 mm, which is returned as is in mm. In
            // any other unit, "0.254mm" gives 0.254 / 0.0254 = 10.
            return unit == "mm" ? mm : mm / 0.0254f;
        }

        /// <summary>
        /// Starts showing the footprint: it is fitted into the viewer.
        /// </summary>
        public void StartSymbolAlg()
        {
            SKRect box = pcb?.Bbox ?? SKRect.Empty;
            // With no footprint, an empty box or a zero-size control, Zoom is left as it was, and
            // the divisions below never see zero.
            if (box.IsEmpty || Width <= 0 || Height <= 0)
            {
                return;
            }
            float scale = Math.Min(Width / box.Width, Height / box.Height) * 0.8f;
            // Example: a 400×200 control and a 100×50 box centered on the origin give scale
            // min(4,4)×0.8 = 3.2 and translations 200/3.2 = 62.5 and 100/3.2 = 31.25, which puts
            // the box center at the control center. The last two entries are carried over.
            Zoom = new float[] { scale, Width / 2 / scale - box.MidX, Height / 2 / scale + box.MidY, Zoom[3], Zoom[4] };
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            StartSymbolAlg();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (pcb == null || Width <= 0 || Height <= 0)
            {
                return;
            }
            // This runs before compositing so that each layer's ViewSurface reflects the current
            // Zoom and IsSymSel.
            pcb.DrawToLayer(Width, Height, Zoom, IsSymSel);
            using (SKSurface surface = SKSurface.Create(new SKImageInfo(Width, Height)))
            {
                surface.Canvas.Clear(new SKColor(BackColor.R, BackColor.G, BackColor.B));
                // Visible layers that have a surface are drawn in list order over the background
                // fill, so later layers cover earlier ones.
                foreach (PcbLayer layer in pcb.Layers.Where(l => l.Isvisible && l.ViewSurface != null))
                {
                    using (SKImage image = layer.ViewSurface.Snapshot())
                    {
                        surface.Canvas.DrawImage(image, 0, 0);
                    }
                }
                using (SKImage all = surface.Snapshot())
                using (SKBitmap bitmap = SKBitmap.FromImage(all))
                {
                    e.Graphics.DrawImage(SchViewer.ToImage(bitmap), 0, 0);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (EditModel == PCBEditModel.SymMouse && pcb != null)
            {
                // This inverts the Zoom transform: with scale 3.2 and translations 62.5 and 31.25,
                // a click at (200,100) gives (62.5−62.5, −(31.25−31.25)) = (0,0).
                var at = new SKPoint(e.X / Zoom[0] - Zoom[1], -(e.Y / Zoom[0] - Zoom[2]));
                SelObjs = pcb.SelByPoint(at, IsSymSel);
            }
            base.OnMouseDown(e);
        }
    }

    /// <summary>
    /// The property panels beside the viewers.
    /// </summary>
    public class SchViewer_SysPro : UserControl
    {
    }

    public class PcbViewer_SysPro : UserControl
    {
    }

    public class PcbViewer_PinPro : UserControl
    {
    }

    public class PcbViewer_PathPro : UserControl
    {
    }

    public class PcbViewer_CirclePro : UserControl
    {
    }
}
