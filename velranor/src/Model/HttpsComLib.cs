/*
 * Shapes exchanged with a component-library HTTP service: property dictionaries, one part's
 * property record, the create-part request and its reply, paged query results, and upload and
 * download file descriptors. The create request and reply share title, footprint, value,
 * manufacturer, type, thumbnail key, datasheets and extraJson. The reply adds server ids, MD5s and
 * timestamps, and the query reply reuses that reply type for each item. Every field starts
 * non-null, with ids at -1.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace velranor.Model
{
    /// <summary>
    /// Three independent string-to-string maps; nothing stops the same key from appearing in more
    /// than one of them.
    /// </summary>
    public class HttpsComLibPropertyList
    {
        public Dictionary<string, string> displayPropertys = new Dictionary<string, string>();
        public Dictionary<string, string> otherPropertys = new Dictionary<string, string>();
        public Dictionary<string, string> reservePropertys = new Dictionary<string, string>();
    }

    public class HttpsComLibPartProperty
    {
        public string Value = string.Empty;
        public string PCB_Footprint = string.Empty;
        public string Description = string.Empty;
        public string Part_Number = string.Empty;
        /// <summary>
        /// Prices is a float, while every other field of this class is text.
        /// </summary>
        public float Prices = 0;
        public string Voltage = string.Empty;
        public string Tolerance = string.Empty;
        public string Mechanical_PartNum = string.Empty;
        public string Mechanical_StockNumber = string.Empty;
        public string Manufacturer = string.Empty;
        public string Recommended = string.Empty;
    }

    public class HttpsCreateComLibPart_Send
    {
        public string title = string.Empty;
        public string footprintName = string.Empty;
        public string value = string.Empty;
        public string manufacturer = string.Empty;
        public string componentType = string.Empty;
        public string thumbnailKey = string.Empty;
        /// <summary>
        /// Each datasheet is a name and url pair; extraJson holds any further key-value fields as
        /// plain strings.
        /// </summary>
        public List<HttpsDatasheetStruct> datasheets = new List<HttpsDatasheetStruct>();
        public Dictionary<string, string> extraJson = new Dictionary<string, string>();
    }

    public class HttpsDatasheetStruct
    {
        public string name = string.Empty;
        public string url = string.Empty;
    }

    public class HttpsCreateComLibPart_Return
    {
        /// <summary>
        /// Ids start at -1, and libraryId and createBy use the same default.
        /// </summary>
        public long id = -1;
        public string uuid = string.Empty;
        public long libraryId = -1;
        public string title = string.Empty;
        public string footprintName = string.Empty;
        public string value = string.Empty;
        public string symbolMd5 = string.Empty;
        public string footprintMd5 = string.Empty;
        public string manufacturer = string.Empty;
        public string componentType = string.Empty;
        public string thumbnailKey = string.Empty;
        public List<HttpsDatasheetStruct> datasheets = new List<HttpsDatasheetStruct>();
        public Dictionary<string, string> extraJson = new Dictionary<string, string>();
        public long createBy = -1;
        /// <summary>
        /// new DateTime() is DateTime.MinValue, so an unset timestamp reads as the earliest
        /// representable date.
        /// </summary>
        public DateTime createdAt = new DateTime();
        public DateTime updatedAt = new DateTime();
        public List<string> additionalPcbMd5s = new List<string>();
        public List<string> allPcbMd5s = new List<string>();
    }

    public class HttpsQueryLibraryPart_Return
    {
        public List<HttpsCreateComLibPart_Return> items = new List<HttpsCreateComLibPart_Return>();
        public long total = -1;
        public long page = -1;
        /// <summary>
        /// size starts at 50 while total and page start at -1, so an unfilled reply still reports a
        /// page size.
        /// </summary>
        public long size = 50;
    }

    public class HttpsUploadFilePart_Header
    {
        /// <summary>
        /// JsonProperty supplies the hyphenated JSON key for this field and the next, since a C#
        /// identifier cannot contain a hyphen.
        /// </summary>
        [JsonProperty("Content-MD5")]
        public string ContentMD5 = string.Empty;
        [JsonProperty("Content-Type")]
        public string ContentType = string.Empty;
    }

    public class HttpsUploadFilePart_Return
    {
        public string uploadUrl = string.Empty;
        public string objectKey = string.Empty;
        public DateTime expiresAt = new DateTime();
        public HttpsUploadFilePart_Header headers = new HttpsUploadFilePart_Header();
        public bool alreadyExists = false;
        public string previewUrl = string.Empty;
    }

    public class HttpsDownloadPartFile_Return
    {
        public string url = string.Empty;
        public DateTime expiresAt = new DateTime();
        /// <summary>
        /// ttlSeconds starts at 0, unlike the -1 default used by the id fields in this file.
        /// </summary>
        public long ttlSeconds = 0;
    }

    public class NewHttpsInitLibrary_Return
    {
        public string footprintName = string.Empty;
        public string symbolMd5 = string.Empty;
    }
}
