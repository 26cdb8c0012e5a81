using DranoTro.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DranoTro
{
    /// <summary>
    /// The DSN record readers under the names their callers use. Most are the readers already
    /// written under another name; those with none step over a record by its framing: a tag
    /// byte, a 4-byte length, and that many bytes plus 4 more.
    /// </summary>
    public static partial class DsnGlobal
    {
        private static uint FindStream(byte[] data, uint pos, uint length) => FindPicSplit(data, pos, length);
        private static uint SkipUnkown04(byte[] data, uint pos, uint length) => FindPicSplit(data, pos, length);
        private static uint ReadPrefixes(byte[] data, uint pos, uint length) => FindPicSplit(data, pos, length);
        private static uint ParseSchSymNumProperties(byte[] data, uint pos, uint length) => FindPicSplit(data, pos, length);

        private static SchProject ParseSchPageProperties(SchProject project, byte[] data) => ParsePage(project, data);
        private static SchProject ParseProjectLibraryInfo(SchProject project, byte[] data) => ParseLibrary(project, data);

        /// <summary>
        /// The file header holds the writer's version, which nothing in SchProject keeps.
        /// </summary>
        private static SchProject ParseProjectProperties(SchProject project, byte[] data)
        {
            Console.WriteLine("FileHeader length: " + data.Length);
            return project;
        }

        /// <summary>
        /// One part of a library, by its tag as the cache reads it: a symbol creates the library
        /// entry that the 0x1F record then numbers.
        /// </summary>
        private static uint ParseSchPartProperties(byte[] data, uint pos, SchProject project)
        {
            switch (data[pos])
            {
                case 0x18: return ReadRecord0x18(data, pos, project);
                case 0x21: return ReadRecord0x21(data, pos, project);
                case 0x22: return ReadRecord0x22(data, pos, project);
                case 0x23: return ReadRecord0x23(data, pos, project);
                default: return SkipRecord(data, pos);
            }
        }

        private static uint ReadRecord0x18(byte[] data, uint pos, SchProject project) => ParseSymbol(data, pos, project);
        private static uint ReadRecord0x21(byte[] data, uint pos, SchProject project) => ParseSheetSymbol(data, pos, project);
        private static uint ReadRecord0x22(byte[] data, uint pos, SchProject project) => Get0x22(data, pos, project);
        private static uint ReadRecord0x23(byte[] data, uint pos, SchProject project) => Get0x23(data, pos, project);
        private static uint ReadRecord0x40(byte[] data, uint pos, SchProject project) => ReadProjectBinInfo(data, pos, project);

        private static uint ReadGraphicPrimitive(byte[] data, uint pos, SchProject project) => ParseDataUnit(data, pos, project);
        private static uint GetLine(byte[] data, uint pos, SchProject project) => ParseDataUnit(data, pos, project);
        private static uint ReadSymbolPin(byte[] data, uint pos, SchProject project) => ParsePin(data, pos, project);
        private static uint GetPin(byte[] data, uint pos, SchProject project) => ParsePin(data, pos, project);
        private static uint ReadSymbolTrailer(byte[] data, uint pos, SchProject project) => Get0xFF_875501(data, pos, project);
        private static uint Get0xFF(byte[] data, uint pos, SchProject project) => Get0xFF_875501(data, pos, project);
        private static uint ReadSchDisplayProps(byte[] data, uint pos, SchProject project) => ReadDisplayProperty(data, pos, project);

        // A symbol's graphics by tag: box, line and text.
        private static uint Parse_0x28(byte[] data, uint pos, SchProject project) => ReadSchBoxGraph(data, pos, project);
        private static uint Parse_0x29(byte[] data, uint pos, SchProject project) => ReadSchLineGraph(data, pos, project);
        private static uint Parse_0x2e(byte[] data, uint pos, SchProject project) => ReadSchTextGraph(data, pos, project);

        // The subgraph's members, dispatched by the same tags as ParseDataUnit.
        private static uint ReadSchBezierGraph(byte[] data, uint pos, SchProject project) => Parse_0x28(data, pos, project);
        private static uint ReadSchSvgLineGraph(byte[] data, uint pos, SchProject project) => Parse_0x29(data, pos, project);
        private static uint ReadSchPolyGraph(byte[] data, uint pos, SchProject project) => Parse_0x2a(data, pos, project);
        private static uint ReadSchSvgPinGraph(byte[] data, uint pos, SchProject project) => Parse_0x2b(data, pos, project);
        private static uint ReadSchPieGraph(byte[] data, uint pos, SchProject project) => Parse_0x2c(data, pos, project);
        private static uint ReadSchEllipseGraph(byte[] data, uint pos, SchProject project) => Parse_0x2d(data, pos, project);
        private static uint ReadSchArcGraph(byte[] data, uint pos, SchProject project) => Parse_0x2e(data, pos, project);
        private static uint ReadSchRectGraph(byte[] data, uint pos, SchProject project) => Parse_0x2f(data, pos, project);
        private static uint ReadSchRoundRectGraph(byte[] data, uint pos, SchProject project) => Parse_0x30(data, pos, project);

        /// <summary>
        /// The nested record selected by 0x02, whose selector byte the caller has consumed.
        /// </summary>
        private static uint Get2(byte[] data, uint pos, SchProject project) => ReadSchSubgraph(data, pos - 1, project);

        private static uint SkipStringWithLength(byte[] data, uint pos, SchProject project) => pos + 2 + ReadLength(data, pos, 2) + 1;

        // A page's records.
        private static uint ReadWire(byte[] data, uint pos, SchProject project) => ReadSchWireGraph(data, pos, project);
        private static uint ReadPartInstance(byte[] data, uint pos, SchProject project) => ReadSchPartData(data, pos, project);
        private static uint ReadPort(byte[] data, uint pos, SchProject project) => Get0x25(data, pos, project);
        private static uint ReadOffPageConnector(byte[] data, uint pos, SchProject project) => Get0x25(data, pos, project);
        private static uint ReadGlobal(byte[] data, uint pos, SchProject project) => Get0x26(data, pos, project);
        private static uint ReadGraphicInstance(byte[] data, uint pos, SchProject project) => Get0x21or22or23or40or41or4b(data, pos, project);

        // Records whose contents nothing in the model holds.
        private static uint ReadTitleBlock(byte[] data, uint pos, SchProject project) => SkipRecord(data, pos);
        private static uint ReadPageEntryA(byte[] data, uint pos) => SkipRecord(data, pos);
        private static uint ReadPageEntryB(byte[] data, uint pos) => SkipRecord(data, pos);
        private static uint ReadErcSymbol(byte[] data, uint pos, SchProject project) => SkipRecord(data, pos);
        private static uint ReadBusEntry(byte[] data, uint pos, SchProject project) => SkipRecord(data, pos);
        private static uint ReadCacheRecord(byte[] data, uint pos, SchProject project) => SkipRecord(data, pos);

        private static uint SkipRecord(byte[] data, uint pos) => pos + 1 + 4 + ReadLength(data, pos + 1) + 4;

        private static int ComparePages(SchPageData a, SchPageData b) => string.CompareOrdinal(a.PageName, b.PageName);

        /// <summary>
        /// Wires that meet at a point, or at a junction on either, are one net: each takes the net
        /// name of the first wire it is joined to.
        /// </summary>
        private static SchProject ConnectPin(SchProject project)
        {
            foreach (SchPageData page in project.Pages)
            {
                // A whole net is renamed at once, so one pass over the pairs joins every chain.
                List<SchLineGraph> wires = page.Parts.OfType<SchLineGraph>().Where(w => w.NetName.Length > 0).ToList();
                List<SchJunctionGraph> junctions = page.Parts.OfType<SchJunctionGraph>().ToList();
                foreach (SchLineGraph a in wires)
                {
                    foreach (SchLineGraph b in wires.Where(b => b.NetName != a.NetName && (Touches(a, b) || junctions.Any(j => On(j.StartPoint, a) && On(j.StartPoint, b)))))
                    {
                        string net = b.NetName;
                        wires.Where(w => w.NetName == net).ToList().ForEach(w => w.NetName = a.NetName);
                    }
                }
            }
            return project;
        }

        private static bool Touches(SchLineGraph a, SchLineGraph b)
        {
            return new[] { a.StartPoint, a.EndPoint }.Any(p => new[] { b.StartPoint, b.EndPoint }.Any(q => p[0] == q[0] && p[1] == q[1]));
        }

        /// <summary>
        /// Whether the point lies on the wire, its ends included.
        /// </summary>
        private static bool On(float[] p, SchLineGraph w)
        {
            float[] s = w.StartPoint, e = w.EndPoint;
            return (e[0] - s[0]) * (p[1] - s[1]) == (e[1] - s[1]) * (p[0] - s[0])
                && p[0] >= Math.Min(s[0], e[0]) && p[0] <= Math.Max(s[0], e[0]) && p[1] >= Math.Min(s[1], e[1]) && p[1] <= Math.Max(s[1], e[1]);
        }
    }
}
