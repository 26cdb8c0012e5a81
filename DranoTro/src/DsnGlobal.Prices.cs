/*
 * Looks up the part in a project's first library entry on a web search endpoint and copies product
 * details from the reply into that entry. LoadPriceData posts the part number as a form field and
 * reads the reply's fetchContentResponse object. When that object lists at least one product, it
 * fills datasheet, description, manufacturer, stock, price and parameters on project.Libs[0]. The
 * caller's callback receives the project whether the lookup succeeds, finds nothing, or fails.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenMcdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using SkiaSharp;
using DranoTro.Model;

namespace DranoTro
{
    /// <summary>
    /// 全局
    /// </summary>
    public static partial class DsnGlobal
    {
        #region 枚举
        private enum PathType
        {
            Shape,
            Path,
            Poly,
            Oval,
            Oblong,
            Rec,
            Circle,
            Text,
            Arc,
            Pic
        }
        #endregion 枚举

        /// <summary>
        /// Where LoadPriceData asks for a part's prices; a caller may point it elsewhere.
        /// </summary>
        public static string PriceSearchAddress = "https://www.digikey.com/marketplace/zh/search";

        #region 构建器
        public static async Task LoadPriceData(SchProject project, Action<SchProject> act)
        {
            // The client is created for each call and disposed when the method ends, which is
            // after the callback has run.
            using var client = new HttpClient();
            try
            {
                // Only the part number of Libs[0] is sent. An empty Libs list throws here and ends
                // in the catch, which still calls back.
                var response = await client.PostAsync(PriceSearchAddress
                    , new FormUrlEncodedContent(new[]
                    {
                    new KeyValuePair<string, string>("keywords", project.Libs[0].Part_Number)
                    })
                );
                if (response.IsSuccessStatusCode)
                {
                    var image_res = JObject.Parse(await response.Content.ReadAsStringAsync());
                    // An Ack of 0 returns early and leaves the project untouched.
                    if ((int)image_res["fetchContentResponse"]["Ack"] == 0)
                    {
                        act(project); return;
                    }
                    if (image_res["fetchContentResponse"]["Products"] == null || ((JArray)image_res["fetchContentResponse"]["Products"]).Count == 0 || image_res["fetchContentResponse"]["Products"][0] == null)
                    {
                        act(project); return;
                    }
                    var res = image_res["fetchContentResponse"]["Products"][0];
                    // Datasheets is replaced by a fresh list before any field check, so an old
                    // list is dropped even when the product has no datasheet.
                    project.Libs[0].Datasheets = new List<string>();
                    // The datasheet value is appended to the fixed host text to form the stored
                    // link.
                    if (res["PrimaryDatasheet"] != null) { project.Libs[0].Datasheets.Add("https://www.digikey.com" + res["PrimaryDatasheet"]?.ToString()); }
                    if (res["ProductDescription"] != null) { project.Libs[0].Description = res["ProductDescription"].ToString(); }
                    if (res["ManufacturerName"] != null) { project.Libs[0].Part_type = res["ManufacturerName"].ToString(); }
                    // int.Parse throws on non-numeric text. Any fields already set above stay set
                    // when the catch calls back.
                    if (res["QuantityAvailable"] != null) { project.Libs[0].StockNumber = int.Parse(res["QuantityAvailable"].ToString()); }
                    // Only the TotalPrice of the last StandardPricing entry is kept, as text.
                    if (res["StandardPricing"] != null) { project.Libs[0].Prices = res["StandardPricing"].Last["TotalPrice"].ToString(); }
                    // Parameters is stored as its raw JSON text, not parsed into fields.
                    if (res["Parameters"] != null) { project.Libs[0].PackageName = res["Parameters"].ToString(); }

                }
                act(project);
            }
            catch (Exception)
            {
                // Network errors, JSON parse errors and missing keys in the reply all end here,
                // and the project is handed on as it stands.
                act(project);
            }
        }
        #endregion 构建器

    }

}
