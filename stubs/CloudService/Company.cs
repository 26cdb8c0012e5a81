using System;
using System.Collections.Generic;
using System.Linq;

namespace CloudService
{
    public class Company
    {
        public long Id;
        public string Name;
        public long Admin;
        /// <summary>
        /// Members by user id, with the name the company gives them.
        /// </summary>
        public readonly Dictionary<long, string> Members = new Dictionary<long, string>();
        public readonly List<Tuple<long, long, string>> Requests = new List<Tuple<long, long, string>>();
        public readonly List<Dictionary<string, object>> Orders = new List<Dictionary<string, object>>();
    }

    public partial class CloudServer
    {
        private readonly List<Company> companies = new List<Company>();
        private readonly Dictionary<long, long> defaultCompany = new Dictionary<long, long>();
        private long nextCompanyId = 1;

        /// <summary>
        /// The company packages on sale, by package type.
        /// </summary>
        private static readonly Dictionary<long, object> CompanyPackages = new Dictionary<long, object>
        {
            { 1, new { packagetype = 1, name = "标准版(10人/年)", price = 1000f, members = 10, days = 365 } },
            { 2, new { packagetype = 2, name = "专业版(50人/年)", price = 4000f, members = 50, days = 365 } }
        };

        /// <summary>
        /// Makes a company with an admin, as its creation elsewhere would (a test's own call, or
        /// /debug/company for a try).
        /// </summary>
        public long AddCompany(string name, string adminPhone)
        {
            lock (stateLock)
            {
                User admin = FindUser(adminPhone);
                var company = new Company { Id = nextCompanyId++, Name = name, Admin = admin.Id };
                company.Members[admin.Id] = admin.Nickname;
                companies.Add(company);
                return company.Id;
            }
        }

        private void RegisterCompany()
        {
            OldAction("GetCompanyList14104", r => Reply.Ok(new
            {
                list = companies.Where(c => c.Members.ContainsKey(r.User.Id)).Select(c => new
                {
                    companyid = c.Id,
                    name = c.Name,
                    isadmin = c.Admin == r.User.Id,
                    isdefault = defaultCompany.TryGetValue(r.User.Id, out long d) && d == c.Id
                }).ToList()
            }));
            OldAction("GetCompanyFriendList14105", r => OnCompany(r, false, c => Reply.Ok(new
            {
                list = c.Members.Select(m => new { userid = m.Key, name = m.Value, nickname = users.First(u => u.Id == m.Key).Nickname, isadmin = m.Key == c.Admin }).ToList()
            })));
            OldAction("GetApplyJoinRequest14106", r => OnCompany(r, true, c => Reply.Ok(new
            {
                list = c.Requests.Select(q => new { relaid = q.Item1, userid = q.Item2, name = q.Item3, nickname = users.First(u => u.Id == q.Item2).Nickname }).ToList()
            })));
            OldAction("ModifyCompanyFriendRemarkName14107", r => OnCompany(r, true, c =>
            {
                if (!c.Members.ContainsKey(r.Long("userId")))
                {
                    return Reply.Fail(CodeNotMember, "不是成员");
                }
                c.Members[r.Long("userId")] = r.Str("name");
                return Reply.Ok(new { success = true });
            }));
            OldAction("DeleteCompanyFriend14108", r => OnCompany(r, true, c =>
                r.Long("userId") != c.Admin && c.Members.Remove(r.Long("userId")) ? Reply.Ok(new { success = true }) : Reply.Fail(CodeNotMember, "不是成员")));
            OldAction("AdminAgreeJoinRequest14109", r => OnCompany(r, true, c =>
            {
                var request = c.Requests.FirstOrDefault(q => q.Item1 == r.Long("relaid") && q.Item2 == r.Long("userId"));
                if (request == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此申请");
                }
                c.Requests.Remove(request);
                c.Members[request.Item2] = r.Str("name").Length > 0 ? r.Str("name") : request.Item3;
                return Reply.Ok(new { success = true });
            }));
            OldAction("AdminRejectJoinRequest14110", r => OnCompany(r, true, c =>
                c.Requests.RemoveAll(q => q.Item1 == r.Long("relaid") && q.Item2 == r.Long("userId")) > 0 ? Reply.Ok(new { success = true }) : Reply.Fail(CodeNotFound, "没有此申请")));
            OldAction("SearchCompany14111", r =>
            {
                string key = r.Str("key").Trim();
                if (key.Length == 0)
                {
                    return Reply.Fail(CodeEmptyKey, "请输入搜索内容");
                }
                return Reply.Ok(new { list = companies.Where(c => c.Name.Contains(key)).Take((int)Math.Max(1, r.Long("pageSize"))).Select(c => new { companyid = c.Id, name = c.Name, isadmin = c.Admin == r.User.Id, isdefault = false }).ToList() });
            });
            OldAction("GetPreOrderGoodsInfo14112", r => CompanyPackages.TryGetValue(r.Long("packageType"), out object package) ? Reply.Ok(package) : Reply.Fail(CodeNotFound, "没有此套餐"));
            OldAction("PackagePurchasePreOrder14113", r => OnCompany(r, true, c =>
            {
                if (!CompanyPackages.TryGetValue(r.Long("packageType"), out object package))
                {
                    return Reply.Fail(CodeNotFound, "没有此套餐");
                }
                string number = "C" + c.Id + "-" + (c.Orders.Count + 1);
                var order = new Dictionary<string, object>
                {
                    ["ordernumber"] = number,
                    ["name"] = ((dynamic)package).name,
                    ["price"] = ((dynamic)package).price,
                    ["qrcode"] = BaseAddress + "pay/" + number + "/1",
                    ["paid"] = false,
                    ["header"] = r.Long("invoiceFlag") != 0 ? r.Str("header") : string.Empty,
                    ["taxnumber"] = r.Long("invoiceFlag") != 0 ? r.Str("taxnumber") : string.Empty,
                    ["invoiceemail"] = r.Long("invoiceFlag") != 0 ? r.Str("invoiceemail") : string.Empty,
                    ["traceno"] = string.Empty
                };
                c.Orders.Add(order);
                return Reply.Ok(order);
            }));
            OldAction("PackagePurchaseRefreshQRCode14114", r => OnOrder(r, (c, order) =>
            {
                order["qrcode"] = BaseAddress + "pay/" + order["ordernumber"] + "/" + Guid.NewGuid().ToString("N").Substring(0, 6);
                return Reply.Ok(new { ordernumber = order["ordernumber"], qrcode = order["qrcode"] });
            }));
            OldAction("WriteWaterBill14115", r => OnOrder(r, (c, order) =>
            {
                // The bank's trace number is kept for checking; the order stays unpaid.
                order["traceno"] = r.Str("traceno");
                return Reply.Ok(new { success = true });
            }));
            OldAction("GetUnpaidPackageOrderList14116", r => OnCompany(r, true, c => Reply.Ok(new { list = c.Orders.Where(o => !(bool)o["paid"]).ToList() })));
            OldAction("AddCompanyFriendInfo14117", r => OnCompany(r, true, c =>
            {
                if (users.All(u => u.Id != r.Long("userId")))
                {
                    return Reply.Fail(CodeNoUser, "用户不存在");
                }
                c.Members[r.Long("userId")] = r.Str("name");
                return Reply.Ok(new { success = true });
            }));
            OldAction("AdminChangeCompanyAdmin14118", r => OnCompany(r, true, c =>
            {
                if (!c.Members.ContainsKey(r.Long("userid")))
                {
                    return Reply.Fail(CodeNotMember, "不是成员");
                }
                c.Admin = r.Long("userid");
                return Reply.Ok(new { success = true });
            }));
            OldAction("AdminDismissCompany14119", r => OnCompany(r, true, c =>
            {
                companies.Remove(c);
                return Reply.Ok(new { success = true });
            }));
            OldAction("ExitCompany14120", r => OnCompany(r, false, c =>
            {
                if (c.Admin == r.User.Id)
                {
                    return Reply.Fail(CodeNoRight, "管理员不能退出");
                }
                c.Members.Remove(r.User.Id);
                return Reply.Ok(new { success = true });
            }));
            OldAction("SetDefaultCompany14121", r => OnCompany(r, false, c =>
            {
                defaultCompany[r.User.Id] = c.Id;
                return Reply.Ok(new { success = true });
            }));
            OldAction("InviteCompanyEmploy14122", r => OnCompany(r, true, c =>
            {
                User invited = FindUser(r.Str("number"));
                if (invited == null)
                {
                    return Reply.Fail(CodeNoUser, "用户不存在");
                }
                if (c.Members.ContainsKey(invited.Id) || c.Requests.Any(q => q.Item2 == invited.Id))
                {
                    return Reply.Fail(CodeAlreadyFriend, "已是成员或已邀请");
                }
                c.Requests.Add(Tuple.Create(nextRelaId++, invited.Id, r.Str("name")));
                return Reply.Ok(new { success = true });
            }));
            OldAction("GetPrintOrderInfo14123", r => OnCompany(r, false, c => Reply.Ok(new { list = c.Orders.Where(o => ((string)o["ordernumber"]).Contains(r.Str("number"))).ToList() })));
        }

        /// <summary>
        /// Runs the action on the company of the request (companyId), for its members, or for its
        /// admin only.
        /// </summary>
        private Reply OnCompany(Request r, bool adminOnly, Func<Company, Reply> action)
        {
            Company company = companies.FirstOrDefault(c => c.Id == r.Long("companyId"));
            if (company == null)
            {
                return Reply.Fail(CodeNotFound, "没有此企业");
            }
            if (!company.Members.ContainsKey(r.User.Id))
            {
                return Reply.Fail(CodeNotMember, "不是成员");
            }
            if (adminOnly && company.Admin != r.User.Id)
            {
                return Reply.Fail(CodeNoRight, "只有管理员可以操作");
            }
            return action(company);
        }

        private Reply OnOrder(Request r, Func<Company, Dictionary<string, object>, Reply> action)
        {
            return OnCompany(r, true, c =>
            {
                var order = c.Orders.FirstOrDefault(o => (string)o["ordernumber"] == r.Str("ordernumber"));
                return order == null ? Reply.Fail(CodeNotFound, "没有此订单") : action(c, order);
            });
        }
    }
}
