/*
 * Root of a saved schematic project. Its version tag, name, pages, library parts and PCB data are
 * serialized, while the two uint-keyed string dictionaries stay in memory only. Also defines
 * SchSvgGraph, an element that holds SVG markup as text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class SchProject
    {
        /// <summary>
        /// New projects start as V2, and loading replaces it with the stored tag.
        /// </summary>
        public string Version = "V2";
        /// <summary>
        /// 工程名称
        /// </summary>
        public string ProjectName = string.Empty;

        /// <summary>
        /// 页数据
        /// </summary>
        public List<SchPageData> Pages = new List<SchPageData>();

        [JsonIgnore]
        public Dictionary<uint, string> PropertyDict = new Dictionary<uint, string>();
        [JsonIgnore]
        public Dictionary<uint, string> Hierarchy = new Dictionary<uint, string>();
        /// <summary>
        /// 库数据
        /// </summary>
        public List<SchPartLibData> Libs = new List<SchPartLibData>();
        /// <summary>
        /// pcb数据
        /// </summary>
        public PcbData PcbData;

        public SchProject() { }
    }
    /// <summary>
    /// 图片对象
    /// </summary>
    public class SchSvgGraph : PartData
    {
        public string Svg = string.Empty;

        public SchSvgGraph() { }
    }
}
