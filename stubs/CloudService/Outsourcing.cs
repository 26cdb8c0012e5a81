using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CloudService
{
    public partial class CloudServer
    {
        /// <summary>
        /// Order states: open for applications, in progress, delivered, completed, cancel asked, cancelled.
        /// </summary>
        public const int OrderOpen = 0, OrderInProgress = 1, OrderDelivered = 2, OrderCompleted = 3, OrderCancelAsked = 4, OrderCancelled = 5;

        public const int CodeWrongState = 32000001;
        public const int CodeNoBalanceToPay = 32031001;
        public const int CodeNotSigned = 32041001;
        public const int CodeEmptyOrderName = 32002001;
        public const int CodeNotRealNamed = 32029001;
        public const int CodeBadIdentity = 32037001;
        public const int CodeUnknownCard = 32039001;
        public const int CodeNoBalanceToWithdraw = 32041002;

        private readonly List<JObject> orders = new List<JObject>();
        private readonly List<JObject> applications = new List<JObject>();
        private readonly List<JObject> reviews = new List<JObject>();
        private readonly List<JObject> progress = new List<JObject>();
        private readonly Dictionary<long, JObject> skills = new Dictionary<long, JObject>();
        private readonly Dictionary<long, JObject> identities = new Dictionary<long, JObject>();

        /// <summary>
        /// Bank names by the first digits of a card number.
        /// </summary>
        private static readonly Dictionary<string, string> BankPrefixes = new Dictionary<string, string>
        {
            { "622202", "中国工商银行" }, { "621700", "中国建设银行" }, { "622848", "中国农业银行" }, { "621661", "中国银行" }, { "622588", "招商银行" }
        };

        private void RegisterOutsourcing()
        {
            OldAction("VerifyAndGetTempToken32001", r => Reply.Ok(UploadToken("layout", r.Str("fileguid") + "/")));
            OldAction("YiUploadTaskFile32020", r => Reply.Ok(UploadToken("layout", r.Str("fileguid") + "/")));
            OldAction("JiaAddNewTask32002", r =>
            {
                if (r.Str("ordername").Trim().Length == 0)
                {
                    return Reply.Fail(CodeEmptyOrderName, "请输入订单名称");
                }
                var order = (JObject)r.Body.DeepClone();
                long id = nextLibId++;
                order["orderid"] = id;
                order["ordernumber"] = "L" + DateTime.Now.ToString("yyyyMMdd") + id;
                order["state"] = OrderOpen;
                order["jiauserid"] = r.User.Id;
                order["yiuserid"] = 0;
                order["orderprice"] = 0;
                order["paid"] = false;
                order["cpldegress"] = 0;
                order["cplattachlist"] = new JArray();
                orders.Add(order);
                return Reply.Ok(new { success = true, orderid = id, ordernumber = order["ordernumber"] });
            });
            OldAction("JiaGetRelateEnterprise32003", r => Reply.Ok(new { list = companies.Where(c => c.Members.ContainsKey(r.User.Id)).Select(c => new { companyid = c.Id, name = c.Name, isadmin = c.Admin == r.User.Id, isdefault = false }).ToList() }));
            OldAction("JiaGetPublishOrderList32004", r => Reply.Ok(PagedOrders(orders.Where(o => (long)o["jiauserid"] == r.User.Id && ((string)o["ordername"]).Contains(r.Str("keyword"))), r)));
            OldAction("JiaPayOrderFromEnterprise32005", r => OnOrder(r, true, o => companies.Any(c => c.Id == r.Long("companyid") && c.Members.ContainsKey(r.User.Id))
                ? Reply.Fail(CodeNoBalanceToPay, "企业余额不足") : Reply.Fail(CodeNotMember, "不是成员")));
            OldAction("JiaPayOrderFromQRCode32006", r => OnOrder(r, true, o => Reply.Ok(Order(r.User, (long)o["orderid"], (float)o["orderprice"]))));
            OldAction("JiaCancelOrder32007", r => OnOrder(r, true, o => Move(o, OrderCancelled, OrderOpen)));
            OldAction("JiaDeleteOrder32008", r => OnOrder(r, true, o =>
            {
                if ((int)o["state"] != OrderCancelled && (int)o["state"] != OrderCompleted)
                {
                    return Reply.Fail(CodeWrongState, "订单进行中，不能删除");
                }
                orders.Remove(o);
                return Reply.Ok(new { success = true });
            }));
            OldAction("YiSearchOrderListFromKey32009", r => Reply.Ok(PagedOrders(orders.Where(o => (int)o["state"] == OrderOpen && ((string)o["ordername"]).Contains(r.Str("keyword"))), r)), true);
            OldAction("JiaModifyOrderInformation32010", r => OnOrder(r, true, o =>
            {
                foreach (string field in new[] { "ordername", "ordertype", "pcblayer", "pcbrevision", "orderdesc", "edatype" })
                {
                    o[field] = r.Body[field];
                }
                return Reply.Ok(new { success = true });
            }));
            OldAction("JiaModifyOrderTimeout32011", r => OnOrder(r, true, o =>
            {
                o["expiretime"] = r.Body["expiretime"];
                return Reply.Ok(new { success = true });
            }));
            OldAction("JiaGetOrderInformation32012", r => OnOrder(r, false, o => Reply.Ok(o)));
            OldAction("YiWritePersonSkill32013", r =>
            {
                skills[r.User.Id] = (JObject)r.Body.DeepClone();
                return Reply.Ok(new { success = true });
            });
            OldAction("YiGetPersonSkill32014", r => Reply.Ok(Skill(r.User.Id)));
            OldAction("YiApplyTaskForJia32015", r => OnOrder(r, false, o =>
            {
                if ((int)o["state"] != OrderOpen || (long)o["jiauserid"] == r.User.Id || applications.Any(a => (long)a["orderid"] == (long)o["orderid"] && (long)a["rqsuserid"] == r.User.Id))
                {
                    return Reply.Fail(CodeWrongState, "不能申请此订单");
                }
                var application = (JObject)r.Body.DeepClone();
                application["rqsid"] = nextLibId++;
                application["rqsuserid"] = r.User.Id;
                application["nickname"] = r.User.Nickname;
                applications.Add(application);
                return Reply.Ok(new { success = true, rqsid = application["rqsid"] });
            }));
            OldAction("JiaGetApplyTaskList32016", r => OnOrder(r, true, o => Reply.Ok(new { list = applications.Where(a => (long)a["orderid"] == (long)o["orderid"]).ToList() })));
            OldAction("JiaSelectedYi32017", r => OnOrder(r, true, o =>
            {
                JObject application = applications.FirstOrDefault(a => (long)a["orderid"] == (long)o["orderid"] && (long)a["rqsuserid"] == r.Long("rqsuserid"));
                if (application == null || (int)o["state"] != OrderOpen)
                {
                    return Reply.Fail(CodeWrongState, "不能选择");
                }
                o["yiuserid"] = application["rqsuserid"];
                o["orderprice"] = application["orderprice"];
                o["state"] = OrderInProgress;
                return Reply.Ok(new { success = true });
            }));
            OldAction("YiGetOwnRequestList32018", r =>
            {
                var mine = applications.Where(a => (long)a["rqsuserid"] == r.User.Id).Select(a =>
                {
                    var copy = (JObject)a.DeepClone();
                    copy["order"] = orders.FirstOrDefault(o => (long)o["orderid"] == (long)a["orderid"]);
                    return (JToken)copy;
                }).ToList();
                return Reply.Ok(Paged(mine, r.Long("pageindex"), r.Long("pagesize")));
            });
            OldAction("YiCancelRequestTask32019", r => applications.RemoveAll(a => (long)a["orderid"] == r.Long("orderid") && (long)a["rqsuserid"] == r.User.Id
                && orders.Any(o => (long)o["orderid"] == r.Long("orderid") && (int)o["state"] == OrderOpen)) > 0 ? Reply.Ok(new { success = true }) : Reply.Fail(CodeWrongState, "不能取消"));
            OldAction("YiUploadOrderProgress32021", r => OnContract(r, o =>
            {
                o["cpldegress"] = r.Body["cpldegress"];
                foreach (JToken file in r.Body["cplattachlist"] ?? new JArray())
                {
                    ((JArray)o["cplattachlist"]).Add(file);
                }
                progress.Add(new JObject { ["orderid"] = o["orderid"], ["cpldegress"] = r.Body["cpldegress"], ["cplattachlist"] = r.Body["cplattachlist"], ["time"] = DateTime.Now });
                if (r.Body["cpldegress"].Value<double>() >= 100)
                {
                    o["state"] = OrderDelivered;
                }
                return Reply.Ok(new { success = true });
            }));
            OldAction("JiaConfirmOrderCompletion32022", r => OnOrder(r, true, o => Move(o, OrderCompleted, OrderDelivered)));
            OldAction("JiaEvaluateYi32023", r => OnOrder(r, true, o => Review(r, o, (long)o["yiuserid"])));
            OldAction("JiaCheckYiHistoryReview32024", r => Reply.Ok(Paged(reviews.Where(v => (long)v["userid"] == r.Long("rqsuserid")), r.Long("pageindex"), r.Long("pagesize"))));
            OldAction("YiEvaluateJia32025", r => OnContract(r, o => Review(r, o, (long)o["jiauserid"])));
            OldAction("UserChecksAccountBalance32026", r => Reply.Ok(new { balance = 0.0, frozen = 0.0 }));
            OldAction("UserChecksBillRecord32027", r => Reply.Ok(new { list = payOrders.Where(p => p.UserId == r.User.Id && p.Paid).Select(p => new { ordernumber = p.Number, qrcode = string.Empty, price = p.Price }).ToList(), pagenext = false }));
            OldAction("JiaGetYiSkillInformation32028", r => OnOrder(r, true, o => Reply.Ok(Skill(r.Long("rqsuserid")))));
            OldAction("SignPlatform32029", r =>
            {
                if (!identities.TryGetValue(r.User.Id, out JObject identity))
                {
                    return Reply.Fail(CodeNotRealNamed, "请先实名认证");
                }
                identity["signed"] = true;
                return Reply.Ok(new { success = true, signstate = 2 });
            });
            OldAction("YiChangeOrderPrice32030", r =>
            {
                JObject application = applications.FirstOrDefault(a => (long)a["rqsid"] == r.Long("rqsid") && (long)a["rqsuserid"] == r.User.Id);
                if (application == null || orders.All(o => (long)o["orderid"] != r.Long("orderid") || (int)o["state"] != OrderOpen))
                {
                    return Reply.Fail(CodeWrongState, "不能改价");
                }
                application["orderprice"] = r.Body["purprice"];
                return Reply.Ok(new { success = true });
            });
            OldAction("JiaPayByBalance32031", r => OnOrder(r, true, o => Reply.Fail(CodeNoBalanceToPay, "余额不足")));
            OldAction("JiaCheckFail32032", r => OnOrder(r, true, o =>
            {
                o["cancelreason"] = r.Str("reason");
                o["cpldegress"] = 0;
                return Move(o, OrderInProgress, OrderDelivered);
            }));
            OldAction("JiaCancelOrder32033", r => OnOrder(r, true, o =>
            {
                if ((int)o["state"] != OrderInProgress && (int)o["state"] != OrderDelivered)
                {
                    return Reply.Fail(CodeWrongState, "订单状态不符");
                }
                o["cancelreason"] = r.Str("reason");
                o["cancelratio"] = r.Body["ratio"];
                o["state"] = OrderCancelAsked;
                return Reply.Ok(new { success = true });
            }));
            OldAction("YiAcceptJiaCancelOrder32034", r => OnContract(r, o => Move(o, OrderCancelled, OrderCancelAsked)));
            OldAction("YiRefuseJiaCancelOrder32035", r => OnContract(r, o =>
            {
                o["cancelreason"] = r.Str("reason");
                return Move(o, OrderInProgress, OrderCancelAsked);
            }));
            OldAction("JiaChangeCancelOrder32036", r => OnOrder(r, true, o => Move(o, OrderInProgress, OrderCancelAsked)));
            OldAction("RealNameAuthentication32037", r => RealName(r));
            OldAction("AddBankCard32038", r =>
            {
                if (!identities.TryGetValue(r.User.Id, out JObject identity))
                {
                    return Reply.Fail(CodeNotSigned, "请先实名认证");
                }
                identity["bankaccount"] = r.Str("bankaccount");
                identity["bankname"] = r.Str("bankname");
                return Reply.Ok(new { success = true });
            });
            OldAction("QueryBankName32039", r =>
            {
                string account = r.Str("bankaccount");
                var bank = BankPrefixes.FirstOrDefault(b => account.StartsWith(b.Key));
                return bank.Value == null ? Reply.Fail(CodeUnknownCard, "无法识别的卡号") : Reply.Ok(new { bankname = bank.Value });
            });
            OldAction("GetUploadHistory32040", r => OnOrder(r, false, o => Reply.Ok(new { list = progress.Where(p => (long)p["orderid"] == (long)o["orderid"]).ToList() })));
            OldAction("Withdrawal32041", r =>
            {
                // Nothing pays out here: every balance is zero.
                return identities.TryGetValue(r.User.Id, out JObject identity) && identity["signed"] != null ? Reply.Fail(CodeNoBalanceToWithdraw, "余额不足") : Reply.Fail(CodeNotSigned, "未签约");
            });
            OldAction("RealNameAuthentication32042", r => RealName(r));
            OldAction("JiaUploadAdditionalFile32043", r => OnOrder(r, true, o =>
            {
                foreach (JToken file in r.Body["cplattachlist"] ?? new JArray())
                {
                    ((JArray)(o["attachlist"] ?? (o["attachlist"] = new JArray()))).Add(file);
                }
                return Reply.Ok(new { success = true });
            }));
        }

        private object PagedOrders(IEnumerable<JObject> found, Request r)
        {
            return Paged(found, r.Long("pageindex"), r.Long("pagesize"));
        }

        private JObject Skill(long userId)
        {
            var skill = skills.TryGetValue(userId, out JObject known) ? (JObject)known.DeepClone() : new JObject();
            skill["userid"] = userId;
            skill["nickname"] = users.FirstOrDefault(u => u.Id == userId)?.Nickname ?? string.Empty;
            return skill;
        }

        private Reply RealName(Request r)
        {
            string idcard = r.Str("idcard");
            if (idcard.Length != 18 || r.Str("truename").Trim().Length == 0)
            {
                return Reply.Fail(CodeBadIdentity, "身份信息不完整");
            }
            identities[r.User.Id] = new JObject { ["idcard"] = idcard, ["truename"] = r.Str("truename") };
            return Reply.Ok(new { success = true, signstate = 2 });
        }

        private Reply Review(Request r, JObject order, long userId)
        {
            if ((int)order["state"] != OrderCompleted)
            {
                return Reply.Fail(CodeWrongState, "订单未完成");
            }
            var review = (JObject)r.Body.DeepClone();
            review["userid"] = userId;
            reviews.Add(review);
            return Reply.Ok(new { success = true });
        }

        private static Reply Move(JObject order, int to, int from)
        {
            if ((int)order["state"] != from)
            {
                return Reply.Fail(CodeWrongState, "订单状态不符");
            }
            order["state"] = to;
            return Reply.Ok(new { success = true });
        }

        /// <summary>
        /// Runs the action on the order of the request (orderid), for its poster only or for
        /// anyone signed in.
        /// </summary>
        private Reply OnOrder(Request r, bool jiaOnly, Func<JObject, Reply> action)
        {
            JObject order = orders.FirstOrDefault(o => (long)o["orderid"] == r.Long("orderid") || (string)o["ordernumber"] == r.Str("ordernumber") && r.Str("ordernumber").Length > 0);
            if (order == null)
            {
                return Reply.Fail(CodeNotFound, "没有此订单");
            }
            if (jiaOnly && (long)order["jiauserid"] != r.User.Id)
            {
                return Reply.Fail(CodeNoRight, "不是订单发布者");
            }
            return action(order);
        }

        /// <summary>
        /// Runs the action on the order for its chosen contractor.
        /// </summary>
        private Reply OnContract(Request r, Func<JObject, Reply> action)
        {
            return OnOrder(r, false, o => (long)o["yiuserid"] == r.User.Id ? action(o) : Reply.Fail(CodeNoRight, "不是此订单的承接者"));
        }
    }
}
