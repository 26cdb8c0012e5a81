/*
 * Holds a board model (layers, pad definitions, symbols with their pins, vias and loose paths) and
 * draws and hit-tests it with SkiaSharp. DrawToLayer gives every layer a fresh surface with one
 * shared zoom transform, draws what falls inside the visible area and records the drawn objects in
 * the private objs list. The two GeMouseObjs overloads test only that recorded list, so they
 * reflect the last draw and need a DrawToLayer call first. SelByPoint and SelByRect walk the whole
 * model instead. CreatePad builds pad definitions and reuses a stored one whose generated name
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SkiaSharp;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// pcb File
    /// </summary>
    public class PcbData
    {
        /// <summary>
        /// Unit
        /// </summary>
        public string Unit = g.cn(-285368491);
        /// <summary>
        /// PcbName
        /// </summary>
        public string PcbName = string.Empty;
        /// <summary>
        /// Layers
        /// </summary>
        public List<PcbLayer> Layers = new List<PcbLayer>();
        /// <summary>
        /// Paddefs
        /// </summary>
        public List<PcbPaddefData> Paddefs = new List<PcbPaddefData>();
        /// <summary>
        /// Symbols
        /// </summary>
        public List<PcbSymbolData> Symbols = new List<PcbSymbolData>();
        /// <summary>
        /// Vias
        /// </summary>
        public List<PcbPinViaData> Vias = new List<PcbPinViaData>();
        /// <summary>
        /// Children
        /// </summary>
        public List<PcbPathData> Children = new List<PcbPathData>();
        /// <summary>
        /// Objects drawn by the last DrawToLayer call, with duplicates removed; cleared and rebuilt
        /// on every draw and read by both GeMouseObjs overloads. Being private, it is skipped by
        /// Newtonsoft's default serialisation.
        /// </summary>
        List<object> objs = new List<object>();
        /// <summary>
        /// Size
        /// </summary>
        [JsonIgnore]
        public SKRect Bbox
        {
            get
            {
                // Union of every loose path's bounds and every symbol box; vias and pad
                // definitions are not included, and a board with neither paths nor symbols gives
                // the zero rectangle.
                SKRect mBoxSize = new SKRect();
                foreach (PcbPathData item in Children)
                {
                    // While the running box is still empty it is replaced by the item's bounds
                    // rather than unioned with the zero rectangle, which would pull the origin
                    // into the result.
                    if (mBoxSize.IsEmpty)
                    {
                        mBoxSize = item.Path.Bounds;
                    }
                    mBoxSize.Union(item.Path.Bounds);
                }
                foreach (PcbSymbolData item in Symbols)
                {
                    if (mBoxSize.IsEmpty)
                    {
                        mBoxSize = item.Bbox;
                    }
                    mBoxSize.Union(item.Bbox);
                }
                return mBoxSize;
            }
        }
        /// <summary>
        /// Draws the board onto the layer surfaces
        /// </summary>
        /// <param name="Width">Image width</param>
        /// <param name="Height">Image height</param>
        /// <param name="Zoom">SKMatrix</param>
        /// <param name="IsSymSel">IsSymSel</param>
        public void DrawToLayer(int Width, int Height, float[] Zoom, bool IsSymSel)
        {
            // Drop the previous draw's record so objs lists only what this call draws.
            objs.Clear();
            SKRect Cliprect = SKRect.Empty;
            foreach (PcbLayer item in Layers)
            {
                // Each call replaces the layer's surface; the old one is disposed first so its
                // native pixel memory is released.
                if (item.ViewSurface != null)
                {
                    item.ViewSurface.Dispose();
                }
                item.ViewSurface = SKSurface.Create(new SKImageInfo(Width, Height, SKColorType.Bgra8888, SKAlphaType.Premul));
                // Resulting mapping: board point (x, y) lands at pixel (Zoom[0]·(x+Zoom[1]),
                // Zoom[0]·(Zoom[2]−y)), so Zoom[1] and Zoom[2] are offsets in board units and
                // Scale(1, -1) makes board y grow upward; e.g. Zoom {2, 10, 50} puts (5, 20) at
                // pixel (30, 60).
                item.ViewSurface.Canvas.ResetMatrix();
                item.ViewSurface.Canvas.Scale(Zoom[0], Zoom[0]);
                item.ViewSurface.Canvas.Translate(Zoom[1], Zoom[2]);
                item.ViewSurface.Canvas.Scale(1, -1);
                item.ViewSurface.Canvas.Clear();
                // LocalClipBounds is the visible area in board coordinates; every layer gets the
                // same size and transform, so the last layer's value stands for all of them.
                Cliprect = item.ViewSurface.Canvas.LocalClipBounds;
            }
            // With no layers Cliprect stays empty, and nothing is drawn or recorded.
            if (Cliprect.IsEmpty)
            {
                return;
            }

            // Each path is drawn on the layer whose Name equals its Layer string; paths are not
            // culled by box here, only by what DrawGraph returns.
            List<PcbPathData> find = Children.FindAll((PcbPathData p) =>
            {
                return p.DrawGraph(Layers.Find((PcbLayer l) => { return l.Name == p.Layer; }), Zoom, 128);
            });

            foreach (PcbPathData _find in find)
            {
                // Only paths whose DrawGraph call returns true are recorded.
                if (_find.DrawGraph(Layers.Find((PcbLayer l) => { return l.Name == _find.Layer; }), Zoom, 128))
                {
                    objs.Add(_find);
                }
            }
            List<PcbSymbolData> findSym = Symbols.FindAll((PcbSymbolData s) =>
            {
                // A symbol is kept when its box overlaps the visible area.
                return s.Bbox.IntersectsWith(Cliprect);
            });
            foreach (PcbSymbolData _findSym in findSym)
            {
                // Pins are culled by box against the visible area, as symbols are, before their
                // graphs are drawn.
                List<PcbPinViaData> findPins = _findSym.Pins.FindAll((PcbPinViaData p) =>
                {
                    return p.Bbox.IntersectsWith(Cliprect);
                });
                foreach (PcbPinViaData _findPins in findPins)
                {
                    foreach (PcbPathData _findGraph in _findPins.Graphs)
                    {
                        if (_findGraph.DrawGraph(Layers.Find((PcbLayer l) => { return l.Name == _findGraph.Layer; }), Zoom, 128))
                        {
                            // With IsSymSel the whole symbol is recorded for any drawn pin graph,
                            // otherwise the pin itself; a symbol can be added many times here,
                            // which the Distinct at the end collapses.
                            if (IsSymSel)
                            {
                                objs.Add(_findSym);
                            }
                            else
                            {
                                objs.Add(_findPins);
                            }
                        }
                    }
                }
                // The symbol's own graphics are drawn whether or not any pin was visible, and
                // recorded as the symbol or as the single graph depending on IsSymSel.
                foreach (PcbPathData _findGraph in _findSym.Children)
                {
                    if (_findGraph.DrawGraph(Layers.Find((PcbLayer l) => { return l.Name == _findGraph.Layer; }), Zoom, 128))
                    {
                        if (IsSymSel)
                        {
                            objs.Add(_findSym);
                        }
                        else
                        {
                            objs.Add(_findGraph);
                        }
                    }
                }
            }
            // Vias are culled by box and added once per graph that DrawGraph reports as drawn.
            List<PcbPinViaData> findVias = Vias.FindAll((PcbPinViaData p) =>
            {
                return p.Bbox.IntersectsWith(Cliprect);
            });
            foreach (PcbPinViaData _findVias in findVias)
            {
                foreach (PcbPathData _findViaGraph in _findVias.Graphs)
                {
                    if (_findViaGraph.DrawGraph(Layers.Find((PcbLayer l) => { return l.Name == _findViaGraph.Layer; }), Zoom, 128))
                    {
                        objs.Add(_findVias);
                    }
                }
            }
            // Removes repeated entries, such as a symbol or via added once per drawn graph.
            objs = objs.Distinct().ToList();
        }
        /// <summary>
        /// Creates a pad definition or returns the existing one
        /// </summary>
        /// <param name="Data">Path data</param>
        /// <param name="Layer">Layer</param>
        /// <returns></returns>
        public PcbPaddefData CreatePad(string Data, string Layer, float[] DSold = null, float[] DPast = null, float[] Drill = null)
        {
            // The graph must be added and its Layer set before DSold and DPast are assigned,
            // because those setters search Graphs by layer to build extra graphs.
            PcbPaddefData mData = new PcbPaddefData();
            mData.Father = this;
            PcbPathData mGraph = new PcbPathData();
            mData.Graphs.Add(mGraph);
            mGraph.Data = Data;
            mGraph.Layer = Layer;
            mGraph.IsFill = false;
            // A null DSold or DPast is ignored by the setters, leaving the default two-zero
            // arrays.
            mData.DSold = DSold;
            mData.DPast = DPast;
            // A null Drill keeps the default two-element array.
            mData.Drill = Drill ?? mData.Drill;
            // The name is computed from the finished candidate and is the key for reuse below.
            mData.PadName = DsnGlobal.GetPaddefName(mData);
            PcbPaddefData mLast = Paddefs.Find((PcbPaddefData p) =>
            {
                return p.PadName == mData.PadName;
            });
            // If a pad with that name already exists, the new candidate is discarded and the
            // stored one returned, so equal names share one PcbPaddefData; otherwise the candidate
            // joins Paddefs.
            if (mLast == null)
            {
                Paddefs.Add(mData);
                return mData;
            }
            return mLast;
        }
        /// <summary>
        /// Drawn objects under a point
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="IsSymSel">Select whole symbols</param>
        /// <param name="IsOneSel">true: return the first hit only</param>
        /// <returns>List</returns>
        public List<object> GeMouseObjs(SKPoint point, bool IsSymSel = true, bool IsOneSel = true)
        {
            // This local list shadows the objs field, which is only read here.
            List<object> objs = new List<object>();

            // Names of layers that currently own a ViewSurface; after DrawToLayer that is every
            // layer. Graph layers are lower-cased before this lookup.
            List<string> selectedLayer = Layers.FindAll((PcbLayer l) => { return l.ViewSurface != null; }).Select(l => l.Name).ToList();
            // Hit tolerance for paths: 5 when Unit matches g.cn(-285368491), the call its field
            // initialiser uses, otherwise 0.127.
            float maxd = 0.127f;
            if (Unit == g.cn(-285368491))
            {
                maxd = 5f;
            }
            // Only objects recorded by the last DrawToLayer are tested, in drawing order; with
            // IsOneSel the first hit is returned alone.
            foreach (object item in this.objs)
            {
                // Pins and vias are tested without the maxd tolerance; paths pass it.
                if (item is PcbPinViaData)
                {
                    PcbPinViaData pad = item as PcbPinViaData;
                    if (pad.IsOnPoint(point))
                    {
                        objs.Add(pad);
                        if (IsOneSel)
                        {
                            return objs;
                        }
                    }
                    continue;
                }
                else if (item is PcbPathData)
                {
                    PcbPathData pad = item as PcbPathData;
                    if (pad.IsOnPoint(point, maxd))
                    {
                        objs.Add(pad);
                        if (IsOneSel)
                        {
                            return objs;
                        }
                    }
                    continue;
                }
                else if (item is PcbSymbolData)
                {
                    PcbSymbolData pad = item as PcbSymbolData;
                    // Symbols are in the list only when DrawToLayer ran with IsSymSel; here they
                    // are tested only if IsSymSel is true again, and otherwise skipped.
                    if (IsSymSel)
                    {
                        // A symbol is hit if a pin under the point has a graph on a surfaced
                        // layer, or else if one of its own graphs on a surfaced layer lies within
                        // maxd of the point.
                        if (pad.Pins.Find((PcbPinViaData p) =>
                        {
                            if (p.IsOnPoint(point))
                            {
                                return p.Graphs.Find((PcbPathData g) =>
                                {
                                    return selectedLayer.Contains(g.Layer.ToLower());
                                }) != null;
                            }
                            return false;
                        }) == null)
                        {
                            if (pad.Children.Find((PcbPathData p) =>
                            {
                                return selectedLayer.Contains(p.Layer.ToLower()) && p.IsOnPoint(point, maxd);
                            }) == null)
                            {
                                continue;
                            }
                        }
                        objs.Add(pad);
                        if (IsOneSel)
                        {
                            return objs;
                        }
                    }
                }
            }
            objs = objs.Distinct().ToList();
            return objs;
        }

        /// <summary>
        /// Drawn objects inside a box
        /// </summary>
        /// <param name="Selbox">Selection box</param>
        /// <param name="IsSymSel">Select whole symbols</param>
        /// <returns>List</returns>
        public List<object> GeMouseObjs(SKRect Selbox, bool IsSymSel = true)
        {
            // Box version of the search over the same recorded objects; it has no single-hit mode
            // and collects every match.
            List<object> objs = new List<object>();

            List<string> selectedLayer = Layers.FindAll((PcbLayer l) => { return l.ViewSurface != null; }).Select(l => l.Name).ToList();
            float maxd = 0.127f;
            if (Unit == g.cn(-285368491))
            {
                maxd = 5f;
            }

            foreach (object item in this.objs)
            {
                if (item is PcbPinViaData)
                {
                    PcbPinViaData pad = item as PcbPinViaData;
                    if (pad.IsOnbox(Selbox))
                    {
                        objs.Add(pad);
                        continue;
                    }
                }
                else if (item is PcbPathData)
                {
                    PcbPathData pad = item as PcbPathData;
                    if (pad.IsOnBox(Selbox, maxd))
                    {
                        objs.Add(pad);
                        continue;
                    }
                }
                else if (item is PcbSymbolData)
                {
                    PcbSymbolData pad = item as PcbSymbolData;
                    if (IsSymSel)
                    {
                        // A symbol counts when one of its pins has a box meeting Selbox and passes
                        // IsOnbox, or one of its graphs on a surfaced layer passes IsOnBox with
                        // tolerance maxd.
                        if (pad.Pins.Find((PcbPinViaData p) =>
                        {
                            return p.Bbox.IntersectsWith(Selbox) && p.IsOnbox(Selbox);
                        }) == null)
                        {
                            if (pad.Children.Find((PcbPathData p) =>
                            {
                                return selectedLayer.Contains(p.Layer.ToLower()) && p.IsOnBox(Selbox, maxd);
                            }) == null)
                            {
                                continue;
                            }
                        }
                        objs.Add(pad);
                    }
                }
            }
            objs = objs.Distinct().ToList();
            return objs;
        }
        /// <summary>
        /// Selects objects at a point
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="IsSymSel">Select whole symbols</param>
        /// <param name="IsOneSel"></param>
        /// <returns>List</returns>
        public List<object> SelByPoint(SKPoint point, bool IsSymSel = true, bool IsOneSel = true)
        {
            // Unlike GeMouseObjs, this walks the full model rather than the last draw, so it can
            // find objects outside the visible area.
            List<object> objs = new List<object>();


            // Paths on layers without a surface never match, so before any DrawToLayer call only
            // pins and vias can be found.
            List<string> selectedLayer = Layers.FindAll((PcbLayer l) => { return l.ViewSurface != null; }).Select(l => l.Name).ToList();
            float maxd = 0.127f;
            if (Unit == g.cn(-285368491))
            {
                maxd = 5f;
            }
            // The search order sets priority when IsOneSel is true: loose paths first, then symbol
            // pins, then symbol graphics, and vias last.
            List<PcbPathData> findPath = Children.FindAll((PcbPathData p) =>
            {
                return selectedLayer.Contains(p.Layer.ToLower()) && p.IsOnPoint(point, maxd);
            });

            foreach (PcbPathData _find in findPath)
            {
                objs.Add(_find);
                if (IsOneSel)
                {
                    return objs;
                }
            }
            // Bbox.Contains is a cheap pre-check; pins and vias are then confirmed with IsOnPoint.
            List<PcbSymbolData> findSym = Symbols.FindAll((PcbSymbolData s) =>
            {
                return s.Bbox.Contains(point);
            });
            foreach (PcbSymbolData _findSym in findSym)
            {
                List<PcbPinViaData> findPins = _findSym.Pins.FindAll((PcbPinViaData p) =>
                {
                    return p.Bbox.Contains(point);
                });
                foreach (PcbPinViaData _findPins in findPins)
                {
                    // Pin hits ignore layer surfaces; only paths and symbol graphics are limited
                    // to surfaced layers.
                    if (_findPins.IsOnPoint(point))
                    {
                        if (IsSymSel)
                        {
                            objs.Add(_findSym);
                            if (IsOneSel)
                            {
                                return objs;
                            }
                        }
                        else
                        {
                            objs.Add(_findPins);
                            if (IsOneSel)
                            {
                                return objs;
                            }
                        }
                    }
                }
                List<PcbPathData> findGraphs = _findSym.Children.FindAll((PcbPathData p) =>
                {
                    return selectedLayer.Contains(p.Layer.ToLower()) && p.IsOnPoint(point, maxd);
                });
                foreach (PcbPathData _findGraph in findGraphs)
                {
                    if (IsSymSel)
                    {
                        objs.Add(_findSym);
                        if (IsOneSel)
                        {
                            return objs;
                        }
                    }
                    else
                    {
                        objs.Add(_findGraph);
                        if (IsOneSel)
                        {
                            return objs;
                        }
                    }
                }
            }
            List<PcbPinViaData> findVias = Vias.FindAll((PcbPinViaData p) =>
            {
                return p.Bbox.Contains(point);
            });
            foreach (PcbPinViaData _findVias in findVias)
            {
                if (_findVias.IsOnPoint(point))
                {
                    objs.Add(_findVias);
                    if (IsOneSel)
                    {
                        return objs;
                    }
                }
            }
            // With IsOneSel false, a symbol hit through several pins or graphics appears once
            // after Distinct.
            objs = objs.Distinct().ToList();
            return objs;
        }

        /// <summary>
        /// Selects objects inside a box
        /// </summary>
        /// <param name="Selbox"></param>
        /// <param name="IsSymSel"></param>
        /// <returns></returns>
        public List<object> SelByRect(SKRect Selbox, bool IsSymSel = true)
        {
            // Collects everything Selbox touches across the whole model: paths and symbol graphics
            // on surfaced layers within maxd, pins and vias by IsOnbox, with symbols pre-filtered
            // by box overlap.
            List<object> objs = new List<object>();

            List<string> selectedLayer = Layers.FindAll((PcbLayer l) => { return l.ViewSurface != null; }).Select(l => l.Name).ToList();
            float maxd = 0.127f;
            if (Unit == g.cn(-285368491))
            {
                maxd = 5f;
            }
            List<PcbPathData> findPath = Children.FindAll((PcbPathData p) =>
            {
                return selectedLayer.Contains(p.Layer.ToLower()) && p.IsOnBox(Selbox, maxd);
            });

            foreach (PcbPathData _find in findPath)
            {
                objs.Add(_find);
            }
            List<PcbSymbolData> findSym = Symbols.FindAll((PcbSymbolData s) =>
            {
                return s.Bbox.IntersectsWith(Selbox);
            });
            foreach (PcbSymbolData _findSym in findSym)
            {
                List<PcbPinViaData> findPins = _findSym.Pins.FindAll((PcbPinViaData p) =>
                {
                    return p.IsOnbox(Selbox);
                });
                foreach (PcbPinViaData _findPins in findPins)
                {
                    // With IsSymSel each matching pin or graphic adds the symbol again; the
                    // Distinct below keeps one copy.
                    if (IsSymSel)
                    {
                        objs.Add(_findSym);
                    }
                    else
                    {
                        objs.Add(_findPins);
                    }
                }
                List<PcbPathData> findGraphs = _findSym.Children.FindAll((PcbPathData p) =>
                {
                    return selectedLayer.Contains(p.Layer.ToLower()) && p.IsOnBox(Selbox, maxd);
                });
                foreach (PcbPathData _findGraph in findGraphs)
                {
                    if (IsSymSel)
                    {
                        objs.Add(_findSym);
                    }
                    else
                    {
                        objs.Add(_findGraph);
                    }

                }
            }
            // Vias are tested with IsOnbox directly, with no box pre-check.
            List<PcbPinViaData> findVias = Vias.FindAll((PcbPinViaData p) =>
            {
                return p.IsOnbox(Selbox);
            });
            foreach (PcbPinViaData _findVias in findVias)
            {
                objs.Add(_findVias);
            }
            objs = objs.Distinct().ToList();
            return objs;
        }
    }
}
