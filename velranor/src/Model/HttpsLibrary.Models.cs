using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// A part category of a company library, with its subcategories.
    /// </summary>
    public class HttpComponentClass
    {
        public long cateid;
        public string name = string.Empty;
        public List<HttpComponentClass> sublist = new List<HttpComponentClass>();
    }

    public class HttpComponentClassList
    {
        public List<HttpComponentClass> list = new List<HttpComponentClass>();
        public bool pagenext;
    }

    /// <summary>
    /// A category of the local cache with the parts loaded into it.
    /// </summary>
    public class HttpComponentClassTotalList
    {
        public long cateid;
        public string name = string.Empty;
        public List<HttpComponentInfo> list = new List<HttpComponentInfo>();
    }

    public class HttpComponentInfoList
    {
        public List<HttpComponentInfo> list = new List<HttpComponentInfo>();
        public bool pagenext;
    }

    /// <summary>
    /// A company's part library in the local cache.
    /// </summary>
    public class HttpCompanyClassPartList
    {
        public HttpCompanyDataInfo companyInfo = new HttpCompanyDataInfo();
        public List<HttpComponentClassTotalList> componentClassList = new List<HttpComponentClassTotalList>();
    }
}
