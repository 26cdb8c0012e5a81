using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CloudService
{
    public partial class CloudServer
    {
        public const int CodeNoParam = 10002001;
        public const int CodePriceTooLow = 14002001;
        public const int CodeNotBought = 14006001;
        public const int CodeNoBalance = 14008001;

        private readonly List<JObject> resources = new List<JObject>();
        private readonly HashSet<Tuple<long, long>> bought = new HashSet<Tuple<long, long>>();

        /// <summary>
        /// The server's parameters, read by name (10002).
        /// </summary>
        private readonly Dictionary<string, string> serverParams = new Dictionary<string, string>
        {
            { "maxuploadsize", "20MB" },
            { "markettax", "0.1" }
        };

        /// <summary>
        /// Lets a user have a resource as if bought: a test's own call; no payment here ever does.
        /// </summary>
        public void Grant(string phone, long resid)
        {
            lock (stateLock)
            {
                bought.Add(Tuple.Create(FindUser(phone).Id, resid));
            }
        }

        private bool Has(User user, JObject resource)
        {
            return (long)resource["uploaduserid"] == user.Id || bought.Contains(Tuple.Create(user.Id, (long)resource["resid"]));
        }

        /// <summary>
        /// A resource as the user sees it: userauthority 2 when the user may have its files.
        /// </summary>
        private JObject ResourceFor(User user, JObject resource)
        {
            var copy = (JObject)resource.DeepClone();
            copy["userauthority"] = Has(user, resource) ? 2 : 1;
            return copy;
        }

        private Reply Resources(Request r, Func<JObject, bool> which)
        {
            string key = r.Str("keyword");
            var list = resources.Where(which).Where(x => key.Length == 0 || ((string)x["resname"]).Contains(key)).Select(x => ResourceFor(r.User, x)).ToList();
            return Reply.Ok(Paged(list, r.Long("pageindex"), r.Long("pageSize")));
        }

        private void RegisterMarket()
        {
            OldAction("GetServerParam10002", r => serverParams.TryGetValue(r.Str("param"), out string value) ? Reply.Ok(new { Info = value }) : Reply.Fail(CodeNoParam, "没有此参数"), true);
            OldAction("GetTempToken14001", r => Reply.Ok(UploadToken("market", r.User.Id + "/")));
            OldAction("UploadResource14002", r =>
            {
                if (r.Body["sellprice"].Value<double>() < r.Body["minsellprice"].Value<double>())
                {
                    return Reply.Fail(CodePriceTooLow, "售价低于最低价");
                }
                long resid = nextLibId++;
                var resource = (JObject)r.Body.DeepClone();
                resource["resid"] = resid;
                resource["uploaduserid"] = r.User.Id;
                resource["checkstate"] = 1;
                resource["scorestar"] = 0;
                resource["purchasenum"] = 0;
                resource["uploadtime"] = DateTime.Now;
                long fileId = 1;
                foreach (JObject file in resource["filelist"].Cast<JObject>())
                {
                    file["fileid"] = fileId++;
                    file["resid"] = resid;
                }
                resources.Add(resource);
                return Reply.Ok(new { success = true, resid });
            });
            OldAction("GetBuyedResource14003", r => Resources(r, x => bought.Contains(Tuple.Create(r.User.Id, (long)x["resid"]))));
            OldAction("GetMarketResouce14004", r => Resources(r, x => (int)x["checkstate"] == 1));
            OldAction("GetUploadResource14005", r => Resources(r, x => (long)x["uploaduserid"] == r.User.Id));
            OldAction("GetResourceFileFromID14006", r =>
            {
                JObject resource = resources.FirstOrDefault(x => (long)x["resid"] == r.Long("id"));
                if (resource == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此资源");
                }
                return Has(r.User, resource) ? Reply.Ok(new { list = resource["filelist"] }) : Reply.Fail(CodeNotBought, "未购买");
            });
            OldAction("GetPriceFromID14007", r =>
            {
                JObject resource = resources.FirstOrDefault(x => (long)x["resid"] == r.Long("id"));
                if (resource == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此资源");
                }
                double price = resource["sellprice"].Value<double>();
                string order = "M" + r.Long("id") + "-" + r.User.Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 6);
                return Reply.Ok(new
                {
                    ordernumber = order,
                    balance = 0.0,
                    phonecountrycode = r.User.CountryCode,
                    phonenumber = r.User.Phone,
                    sellpricelist = new[]
                    {
                        new { Months = 1L, Discount = 1f, Sellprice = price, QrcodeUrl = BaseAddress + "pay/" + order + "/1" },
                        new { Months = 12L, Discount = 0.8f, Sellprice = Math.Round(price * 12 * 0.8, 2), QrcodeUrl = BaseAddress + "pay/" + order + "/12" }
                    }
                });
            });
            OldAction("BalanceToPay14008", r =>
            {
                // Every balance is zero here, so paying by balance is always refused.
                return resources.Any(x => (long)x["resid"] == r.Long("id")) ? Reply.Fail(CodeNoBalance, "余额不足") : Reply.Fail(CodeNotFound, "没有此资源");
            });
            OldAction("GetJumpWebPage14009", r => Reply.Ok(new { url = BaseAddress + "shop?page=" + Uri.EscapeDataString(r.Str("url")) }), true);
        }
    }
}
