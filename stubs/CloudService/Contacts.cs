using System;
using System.Collections.Generic;
using System.Linq;

namespace CloudService
{
    public class FriendRequest
    {
        public long RelaId;
        public long From;
        public long To;
        /// <summary>
        /// 0 waiting, 1 accepted, 2 rejected.
        /// </summary>
        public int State;
        public bool IsRead;
    }

    /// <summary>
    /// An order to pay for a package. Payments never complete here.
    /// </summary>
    public class PayOrder
    {
        public string Number;
        public long UserId;
        public long PackageId;
        public float Price;
        public bool Paid;
    }

    public partial class CloudServer
    {
        public const int CodeEmptyKey = 4001;
        public const int CodeAlreadyFriend = 4002;
        public const int CodeNotFriend = 4003;
        public const int CodeWrongPrice = 4004;

        /// <summary>
        /// Notice types the notice hub sends (the program's WebSocketHandler reads the same).
        /// </summary>
        public const int NoticeFriendRequest = 2;
        public const int NoticeFriendAnswered = 3;

        private readonly Dictionary<Tuple<long, long>, string> friends = new Dictionary<Tuple<long, long>, string>();
        private readonly List<FriendRequest> friendRequests = new List<FriendRequest>();
        private readonly List<PayOrder> payOrders = new List<PayOrder>();
        private long nextRelaId = 1;

        /// <summary>
        /// The packages on sale: VIP months and years, and the team package priced per member.
        /// </summary>
        private static readonly object[] VipPackages =
        {
            new { id = 1L, name = "月度会员", price = 30f, days = 30 },
            new { id = 2L, name = "年度会员", price = 300f, days = 365 }
        };

        private static readonly object[] TeamPackages =
        {
            new { id = 11L, name = "团队版(每人每月)", price = 50f, days = 30 }
        };

        private void RegisterContacts()
        {
            OldAction("GetContactList20001", r => Reply.Ok(new
            {
                list = friends.Where(f => f.Key.Item1 == r.User.Id).Select(f => users.First(u => u.Id == f.Key.Item2)).Select(u => new
                {
                    contactsuserid = u.Id,
                    nickname = u.Nickname,
                    memoname = friends[Tuple.Create(r.User.Id, u.Id)],
                    faceicon = u.Faceicon
                }).ToList()
            }));
            OldAction("SearchFriend20002", r =>
            {
                string key = r.Str("key").Trim();
                if (key.Length == 0)
                {
                    return Reply.Fail(CodeEmptyKey, "请输入搜索内容");
                }
                User found = users.FirstOrDefault(u => u.Phone == key || u.Nickname == key);
                return found == null ? Reply.Fail(CodeNoUser, "用户不存在") : Reply.Ok(new { userid = found.Id, nickname = found.Nickname, faceicon = found.Faceicon, isfriend = friends.ContainsKey(Tuple.Create(r.User.Id, found.Id)) });
            });
            OldAction("AddFriend20003", r =>
            {
                User to = users.FirstOrDefault(u => u.Id == r.Long("id"));
                if (to == null || to == r.User)
                {
                    return Reply.Fail(CodeNoUser, "用户不存在");
                }
                if (friends.ContainsKey(Tuple.Create(r.User.Id, to.Id)))
                {
                    return Reply.Fail(CodeAlreadyFriend, "已是好友");
                }
                var request = new FriendRequest { RelaId = nextRelaId++, From = r.User.Id, To = to.Id };
                friendRequests.Add(request);
                Notify(to.Id, "ReceiveMsg", new { noticetype = NoticeFriendRequest, msg = r.User.Nickname + " 请求加为好友", data = request.RelaId.ToString(), objdata = new { relaid = request.RelaId, userid = r.User.Id } });
                return Reply.Ok(new { success = true });
            });
            OldAction("NewFriendList20004", r => Reply.Ok(new
            {
                list = friendRequests.Where(q => q.To == r.User.Id).Select(q => new
                {
                    relaid = q.RelaId,
                    userid = q.From,
                    nickname = users.First(u => u.Id == q.From).Nickname,
                    faceicon = users.First(u => u.Id == q.From).Faceicon,
                    state = q.State,
                    isread = q.IsRead
                }).ToList()
            }));
            OldAction("ModifyFriendMemoname20005", r =>
            {
                var key = Tuple.Create(r.User.Id, r.Long("id"));
                if (!friends.ContainsKey(key))
                {
                    return Reply.Fail(CodeNotFriend, "不是好友");
                }
                friends[key] = r.Str("memoname");
                return Reply.Ok(new { success = true });
            });
            OldAction("DeleteFriend20006", r =>
            {
                if (!friends.Remove(Tuple.Create(r.User.Id, r.Long("id"))))
                {
                    return Reply.Fail(CodeNotFriend, "不是好友");
                }
                friends.Remove(Tuple.Create(r.Long("id"), r.User.Id));
                return Reply.Ok(new { success = true });
            });
            OldAction("AddFriendConfirm20007", r => Answer(r, 1));
            OldAction("AddFriendReject20008", r => Answer(r, 2));
            OldAction("ReadNewMessage20010", r =>
            {
                FriendRequest request = friendRequests.FirstOrDefault(q => q.RelaId == r.Long("id") && q.To == r.User.Id);
                if (request == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此消息");
                }
                request.IsRead = true;
                return Reply.Ok(new { success = true });
            });

            OldAction("GetVipPackage21001", r => Reply.Ok(new { list = VipPackages }), true);
            OldAction("GetUserVipInfo21002", r => Reply.Ok(new { isvip = r.User.Vip ? 1 : 0 }));
            OldAction("GetQRCodeFromVipPackage21003", r =>
            {
                dynamic package = VipPackages.FirstOrDefault(p => ((dynamic)p).id == r.Long("id"));
                if (package == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此套餐");
                }
                if (Math.Abs((float)package.price - Convert.ToSingle((object)((Newtonsoft.Json.Linq.JValue)r.Body["price"]).Value)) > 0.001)
                {
                    return Reply.Fail(CodeWrongPrice, "价格不符");
                }
                return Reply.Ok(Order(r.User, r.Long("id"), (float)package.price));
            });
            OldAction("GetPaySuccessList21004", r => Reply.Ok(new { list = payOrders.Where(o => o.UserId == r.User.Id && o.Paid).Select(o => new { ordernumber = o.Number, qrcode = string.Empty, price = o.Price }).ToList() }));
            OldAction("GetTeamPackage21005", r => Reply.Ok(new { list = TeamPackages }), true);
            OldAction("GetPayQRCodeFromTeamInfo21006", r =>
            {
                dynamic package = TeamPackages.FirstOrDefault(p => ((dynamic)p).id == r.Long("vipid"));
                if (package == null || r.Long("personcount") <= 0)
                {
                    return Reply.Fail(CodeNotFound, "没有此套餐");
                }
                return Reply.Ok(Order(r.User, r.Long("vipid"), (float)package.price * r.Long("personcount")));
            });
        }

        private Reply Answer(Request r, int state)
        {
            FriendRequest request = friendRequests.FirstOrDefault(q => q.RelaId == r.Long("relaid") && q.To == r.User.Id && q.From == r.Long("userid"));
            if (request == null || request.State != 0)
            {
                return Reply.Fail(CodeNotFound, "没有此请求");
            }
            request.State = state;
            if (state == 1)
            {
                friends[Tuple.Create(request.From, request.To)] = string.Empty;
                friends[Tuple.Create(request.To, request.From)] = string.Empty;
            }
            Notify(request.From, "ReceiveMsg", new { noticetype = NoticeFriendAnswered, msg = state == 1 ? "好友请求已通过" : "好友请求被拒绝", data = request.RelaId.ToString(), objdata = new { relaid = request.RelaId, state } });
            return Reply.Ok(new { success = true });
        }

        private object Order(User user, long packageId, float price)
        {
            var order = new PayOrder { Number = "P" + DateTime.Now.ToString("yyyyMMddHHmmss") + (payOrders.Count + 1), UserId = user?.Id ?? 0, PackageId = packageId, Price = price };
            payOrders.Add(order);
            return new { ordernumber = order.Number, qrcode = BaseAddress + "pay/" + order.Number, price };
        }

        /// <summary>
        /// Makes a user VIP or not: a test's own call; no payment here ever does.
        /// </summary>
        public void SetVip(string phone, bool vip)
        {
            lock (stateLock)
            {
                FindUser(phone).Vip = vip;
            }
        }
    }
}
