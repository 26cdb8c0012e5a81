using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace CloudService
{
    public class Team
    {
        public long Id;
        public string Code;
        public string Name;
        public long Owner;
        public readonly Dictionary<long, DateTime> Members = new Dictionary<long, DateTime>();
        public readonly List<JObject> Parts = new List<JObject>();
        public readonly DateTime Created = DateTime.Now;
    }

    public partial class CloudServer
    {
        /// <summary>
        /// Team seats of a VIP owner; others have their own seat only.
        /// </summary>
        public const int VipSeats = 50;

        private readonly List<JObject> libraryClasses = new List<JObject>();
        private readonly List<JObject> libraryParts = new List<JObject>();
        private readonly List<JObject> libraryModules = new List<JObject>();
        private readonly List<Team> teams = new List<Team>();
        private long nextLibId = 1;

        /// <summary>
        /// Adds a part category to a company's library (the categories are made elsewhere: a
        /// test's own call or /debug/category).
        /// </summary>
        public long AddCategory(long companyId, string name, long parentId = 0)
        {
            lock (stateLock)
            {
                long id = nextLibId++;
                libraryClasses.Add(new JObject { ["cateid"] = id, ["name"] = name, ["companyid"] = companyId, ["parentid"] = parentId });
                return id;
            }
        }

        private bool InCompany(User user, long companyId)
        {
            return companies.Any(c => c.Id == companyId && c.Members.ContainsKey(user.Id));
        }

        /// <summary>
        /// One page of a list (index from 1), whether more follow, and how many there are.
        /// </summary>
        private static object Paged<T>(IEnumerable<T> all, long index, long max)
        {
            var list = all.ToList();
            index = Math.Max(1, index);
            max = Math.Max(1, max);
            return new { list = list.Skip((int)((index - 1) * max)).Take((int)max).ToList(), pagenext = list.Count > index * max, total = list.Count };
        }

        /// <summary>
        /// The part price search DranoTro posts to (form field keywords): the library part with that
        /// part number, in the shape the search answers with; Ack 0 when there is none.
        /// </summary>
        private void ServePrices(HttpListenerContext context)
        {
            JObject part = PartByNumber(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(ReadBody(context.Request)))["keywords"]);
            var products = new JArray();
            if (part != null)
            {
                var product = new JObject
                {
                    ["ProductDescription"] = (string)part["partname"],
                    ["ManufacturerName"] = (string)part["manufacturer"] ?? string.Empty,
                    ["Parameters"] = (string)part["packagename"]
                };
                // Datasheet, stock and price as the part record has them (HttpsComLibPartProperty's names).
                if (!string.IsNullOrEmpty((string)part["datasheet"]))
                {
                    product["PrimaryDatasheet"] = "/" + (string)part["datasheet"];
                }
                if (!string.IsNullOrEmpty((string)part["Mechanical_StockNumber"]))
                {
                    product["QuantityAvailable"] = part["Mechanical_StockNumber"];
                }
                if (part["Prices"] != null)
                {
                    product["StandardPricing"] = new JArray(new JObject { ["BreakQuantity"] = 1, ["TotalPrice"] = part["Prices"] });
                }
                products.Add(product);
            }
            WriteJson(context.Response, new { fetchContentResponse = new { Ack = part == null ? 0 : 1, Products = products } });
        }

        /// <summary>
        /// The part search DranoTro asks (api/products/{part number}/svgs): a symbol drawn from the
        /// library part with that number, as LCEDA shape records (a box, its pins half on each side).
        /// </summary>
        private void ServePartSymbols(HttpListenerContext context, string partNumber)
        {
            JObject part = PartByNumber(Uri.UnescapeDataString(partNumber));
            var symbols = new List<object>();
            if (part != null)
            {
                long pins = Math.Max(2, (long?)part["pincount"] ?? 2);
                long rows = (pins + 1) / 2;
                var shapes = new List<string> { "R~380~300~0~0~40~" + (rows * 10) + "~#880000~1~0~none~gge1~0" };
                for (long i = 0; i < pins; i++)
                {
                    long x = i % 2 == 0 ? 380 : 420, y = 305 + i / 2 * 10;
                    shapes.Add("P~show~0~" + (i + 1) + "~" + x + "~" + y + "~" + (i % 2 == 0 ? 180 : 0) + "~pin" + (i + 1)
                        + "^^" + x + "~" + y + "^^M" + x + " " + y + "h" + (i % 2 == 0 ? -20 : 20) + "^^show~0~0~0~P" + (i + 1) + "^^show~0~0~0~" + (i + 1));
                }
                symbols.Add(new { title = (string)part["partname"], dataStr = new { head = new { x = 400, y = 300 }, shape = shapes } });
            }
            WriteJson(context.Response, new { success = part != null, result = new { symbol = symbols } });
        }

        private JObject PartByNumber(string partNumber)
        {
            lock (stateLock)
            {
                return libraryParts.FirstOrDefault(p => (string)p["partnumber"] == partNumber);
            }
        }

        /// <summary>
        /// Where a file with the request's md5 and content type is uploaded (under key in this
        /// stand-in's storage), and whether it is there already.
        /// </summary>
        private Reply Presigned(string key, NewRequest r)
        {
            return Reply.Ok(new
            {
                uploadUrl = BaseAddress + "oss/" + key,
                objectKey = key,
                expiresAt = DateTime.Now.AddMinutes(15),
                headers = new Dictionary<string, string> { { "Content-MD5", r.Str("md5") }, { "Content-Type", r.Str("contentType") } },
                alreadyExists = objects.ContainsKey(key),
                previewUrl = BaseAddress + "oss/" + key
            });
        }

        private static string Hex(string base64Md5)
        {
            try
            {
                return BitConverter.ToString(Convert.FromBase64String(base64Md5)).Replace("-", string.Empty).ToLowerInvariant();
            }
            catch (FormatException)
            {
                return base64Md5;
            }
        }

        private void RegisterLibrary()
        {
            OldAction("DeleteLibraryClass14204", r =>
            {
                if (!InCompany(r.User, r.Long("companyId")))
                {
                    return Reply.Fail(CodeNotMember, "不是成员");
                }
                long id = r.Long("cateId");
                return libraryClasses.RemoveAll(c => (long)c["companyid"] == r.Long("companyId") && ((long)c["cateid"] == id || (long)c["parentid"] == id)) > 0
                    ? Reply.Ok(new { success = true }) : Reply.Fail(CodeNotFound, "没有此分类");
            });
            OldAction("GetLibraryClassList14205", r =>
            {
                if (!InCompany(r.User, r.Long("company")))
                {
                    return Reply.Fail(CodeNotMember, "不是成员");
                }
                var mine = libraryClasses.Where(c => (long)c["companyid"] == r.Long("company")).ToList();
                var roots = mine.Where(c => (long)c["parentid"] == 0).Select(c => (JToken)new JObject
                {
                    ["cateid"] = c["cateid"],
                    ["name"] = c["name"],
                    ["sublist"] = new JArray(mine.Where(s => (long)s["parentid"] == (long)c["cateid"]).Select(s => new JObject { ["cateid"] = s["cateid"], ["name"] = s["name"], ["sublist"] = new JArray() }))
                });
                return Reply.Ok(Paged(roots, r.Long("index"), r.Long("maxnum")));
            });
            OldAction("GetLibraryToken14206", r => InCompany(r.User, r.Long("company")) ? Reply.Ok(UploadToken("library", r.Long("company") + "/")) : Reply.Fail(CodeNotMember, "不是成员"));
            OldAction("AddLibraryPart14207", r =>
            {
                if (!InCompany(r.User, r.Long("company")))
                {
                    return Reply.Fail(CodeNotMember, "不是成员");
                }
                foreach (JObject part in r.Body["partlist"].Cast<JObject>())
                {
                    part["libid"] = nextLibId++;
                    part["companyid"] = r.Long("company");
                    part["createtime"] = DateTime.Now;
                    part["updatetime"] = DateTime.Now;
                    libraryParts.Add(part);
                }
                return Reply.Ok(new { success = true });
            });
            OldAction("ModifyLibraryPartManufacture14208", r => OnLibraryPart(r, "companyid", p => p["manufacturer"] = r.Str("manufacturer")));
            OldAction("ModifyLibraryPartPdf14209", r => OnLibraryPart(r, "companyid", p =>
            {
                ((JArray)(p["pdf"] ?? (p["pdf"] = new JArray()))).Add(r.Str("pdffile"));
                p["datasheet"] = r.Str("pdffile");
            }));
            OldAction("DeleteLibraryPart14210", r => OnLibraryPart(r, "companyid", p => libraryParts.Remove(p)));
            OldAction("GetLibraryPartList14211", r => InCompany(r.User, r.Long("companyId"))
                ? Reply.Ok(Paged(libraryParts.Where(p => (long)p["companyid"] == r.Long("companyId") && (long)p["cateid"] == r.Long("cateId")), r.Long("index"), r.Long("maxnum")))
                : Reply.Fail(CodeNotMember, "不是成员"));
            OldAction("SearchLibraryPart14212", r =>
            {
                string key = r.Str("key");
                if (key.Trim().Length == 0)
                {
                    return Reply.Fail(CodeEmptyKey, "请输入搜索内容");
                }
                return Reply.Ok(Paged(libraryParts.Where(p => InCompany(r.User, (long)p["companyid"])
                    && new[] { "partnumber", "partname", "partvalue", "packagename" }.Any(f => ((string)p[f] ?? string.Empty).Contains(key))), r.Long("index"), r.Long("maxnum")));
            });
            OldAction("ModifyLibraryPart14213", r => OnLibraryPart(r, "company", p =>
            {
                foreach (string field in new[] { "partname", "boomfile", "boomsize", "boomfilekey", "boomfilemd5", "pcbfile", "pcbsize", "pcbfilekey", "pcbfilemd5", "partvalue" })
                {
                    p[field] = r.Body[field];
                }
                p["updatetime"] = DateTime.Now;
            }));

            OldAction("VerifyAndGetTempToken31001", r => Reply.Ok(UploadToken("module", r.Str("filekey") + "/")));
            OldAction("UploadResourceFile31002", r =>
            {
                JObject module = (JObject)r.Body.DeepClone();
                module["lmid"] = nextLibId++;
                module["userid"] = r.User.Id;
                module["createtime"] = DateTime.Now;
                module["updatetime"] = DateTime.Now;
                libraryModules.Add(module);
                return Reply.Ok(new { success = true, lmid = module["lmid"] });
            });
            OldAction("DeleteLibrary31003", r => libraryModules.RemoveAll(m => (long)m["lmid"] == r.Long("lmid") && (long)m["userid"] == r.User.Id) > 0
                ? Reply.Ok(new { success = true }) : Reply.Fail(CodeNotFound, "没有此封装库"));
            OldAction("GetPersonalLibrary31004", r => Reply.Ok(Paged(Modules(r).Where(m => (long)m["userid"] == r.User.Id), r.Long("index"), r.Long("maxnum"))));
            OldAction("GetPublicLibrary31005", r => Reply.Ok(Paged(Modules(r), r.Long("index"), r.Long("maxnum"))), true);

            NewAction("api/team", TeamAction);
            NewAction("api/teamMember", TeamAction);
            NewAction("api/teamlibrary", TeamLibraryAction);
        }

        private IEnumerable<JObject> Modules(Request r)
        {
            string key = r.Str("key");
            return libraryModules.Where(m => key.Length == 0 || ((string)m["lmname"]).Contains(key) || ((string)m["pkname"]).Contains(key));
        }

        private Reply OnLibraryPart(Request r, string companyField, Action<JObject> change)
        {
            if (!InCompany(r.User, r.Long(companyField)))
            {
                return Reply.Fail(CodeNotMember, "不是成员");
            }
            JObject part = libraryParts.FirstOrDefault(p => (long)p["libid"] == r.Long("libid") && (long)p["companyid"] == r.Long(companyField));
            if (part == null)
            {
                return Reply.Fail(CodeNotFound, "没有此器件");
            }
            change(part);
            return Reply.Ok(new { success = true });
        }

        private object TeamInfo(Team t)
        {
            return new { teamid = t.Id, ownerid = t.Owner, teamname = t.Name, teamDescription = string.Empty, teamCode = t.Code, teamcode = t.Code, expiredtime = t.Created.AddYears(1), createtime = t.Created, updatetime = t.Created };
        }

        private Team TeamOf(NewRequest r, string field)
        {
            string code = r.Str(field);
            return teams.FirstOrDefault(t => t.Code == code && t.Members.ContainsKey(r.User.Id));
        }

        private Reply TeamAction(NewRequest r)
        {
            Team team;
            switch (r.Rest.LastOrDefault())
            {
                case "getMyTeam":
                    var mine = teams.Where(t => t.Members.ContainsKey(r.User.Id)).ToList();
                    return Reply.Ok(new { teams = mine.Select(TeamInfo).ToList(), userId = r.User.Id, teamCodes = mine.Select(t => t.Code).ToList() });
                case "createTeam":
                    if (r.Str("name").Trim().Length == 0)
                    {
                        return Reply.Fail(400, "团队名称不能为空");
                    }
                    team = new Team { Id = nextLibId++, Code = "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant(), Name = r.Str("name"), Owner = r.User.Id };
                    team.Members[r.User.Id] = DateTime.Now;
                    teams.Add(team);
                    return Reply.Ok(new { teamCode = team.Code, userId = r.User.Id, team = TeamInfo(team) });
                case "destroyTeam":
                    team = TeamOf(r, "teamcode");
                    if (team == null || team.Owner != r.User.Id)
                    {
                        return Reply.Fail(403, "只有团队创建者可以解散");
                    }
                    teams.Remove(team);
                    return Reply.Ok(new { teamCode = team.Code });
                case "leave":
                    team = TeamOf(r, "teamcode");
                    if (team == null || team.Owner == r.User.Id)
                    {
                        return Reply.Fail(403, "创建者不能退出");
                    }
                    team.Members.Remove(r.User.Id);
                    return Reply.Ok(new { teamCode = team.Code });
                case "removeMember":
                    team = TeamOf(r, "teamId");
                    if (team == null || team.Owner != r.User.Id || r.Long("memberId") == team.Owner || !team.Members.Remove(r.Long("memberId")))
                    {
                        return Reply.Fail(403, "无法移除");
                    }
                    return Reply.Ok(new { teamCode = team.Code });
                case "addMember":
                    team = TeamOf(r, "teamId");
                    if (team == null || team.Owner != r.User.Id)
                    {
                        return Reply.Fail(403, "只有团队创建者可以添加成员");
                    }
                    if (users.All(u => u.Id != r.Long("memberId")))
                    {
                        return Reply.Fail(404, "用户不存在");
                    }
                    if (team.Members.Count >= Seats(team.Owner))
                    {
                        return Reply.Fail(402, "团队席位已满");
                    }
                    team.Members[r.Long("memberId")] = DateTime.Now;
                    return Reply.Ok(new { userId = r.User.Id, member = new { id = r.Long("memberId"), teamid = team.Id, userid = r.Long("memberId"), isAdmin = false, createtime = DateTime.Now } });
                case "getMembersInfo":
                    team = TeamOf(r, "teamcode");
                    return team == null ? Reply.Fail(403, "不是团队成员") : Reply.Ok(new
                    {
                        userId = r.User.Id,
                        teamCode = team.Code,
                        members = team.Members.Select(m => users.First(u => u.Id == m.Key)).Select(u => new { userId = u.Id, displayName = u.Nickname, avatar = u.Faceicon, isAdmin = u.Id == team.Owner, joinTime = team.Members[u.Id] }).ToList()
                    });
                case "quota":
                    var owned = teams.Where(t => t.Owner == r.User.Id).ToList();
                    long used = owned.Sum(t => t.Members.Count);
                    return Reply.Ok(new { total = Seats(r.User.Id), used, usedByOthers = used - owned.Count, usedByOwner = owned.Count, remaining = Math.Max(0, Seats(r.User.Id) - used) });
            }
            return Reply.Fail(404, "没有此操作");
        }

        private int Seats(long ownerId)
        {
            return users.First(u => u.Id == ownerId).Vip ? VipSeats : 1;
        }

        private Reply TeamLibraryAction(NewRequest r)
        {
            Team team = TeamOf(r, "teamcode");
            if (team == null)
            {
                return Reply.Fail(403, "不是团队成员");
            }
            string uuid = r.Rest.Length > 1 ? r.Rest[0] : r.Str("UUID");
            JObject part = team.Parts.FirstOrDefault(p => (string)p["uuid"] == uuid);
            switch (r.Rest.LastOrDefault())
            {
                case "createCom":
                    part = (JObject)r.Body.DeepClone();
                    part["id"] = nextLibId++;
                    part["uuid"] = Guid.NewGuid().ToString();
                    part["libraryId"] = team.Id;
                    part["symbolMd5"] = string.Empty;
                    part["footprintMd5"] = string.Empty;
                    part["createBy"] = r.User.Id;
                    part["createdAt"] = DateTime.Now;
                    part["updatedAt"] = DateTime.Now;
                    team.Parts.Add(part);
                    return Reply.Ok(part);
                case "updateCom":
                    if (part == null)
                    {
                        return Reply.Fail(404, "没有此器件");
                    }
                    foreach (string field in new[] { "title", "footprintName", "value", "manufacturer", "componentType", "thumbnailKey", "datasheets", "extraJson" })
                    {
                        part[field] = r.Body[field];
                    }
                    part["updatedAt"] = DateTime.Now;
                    return Reply.Ok(part);
                case "deleteCom":
                    return part != null && team.Parts.Remove(part) ? Reply.Ok(new { uuid }) : Reply.Fail(404, "没有此器件");
                case "presign":
                    return part == null ? Reply.Fail(404, "没有此器件") : Presigned("teamlib/" + Hex(r.Str("md5")), r);
                case "confirm":
                    if (part == null || !objects.ContainsKey("teamlib/" + Hex(r.Str("md5"))))
                    {
                        return Reply.Fail(404, "文件未上传");
                    }
                    part[r.Str("kind") == "SYMBOL" ? "symbolMd5" : "footprintMd5"] = r.Str("md5");
                    part["updatedAt"] = DateTime.Now;
                    return Reply.Ok(part);
                case "componentTypes":
                    return Reply.Ok(team.Parts.Select(p => (string)p["componentType"]).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList());
                case "getComponentsByType":
                    return Reply.Ok(team.Parts.Where(p => (string)p["componentType"] == r.Str("classType")).ToList());
                case "getLibrary":
                    {
                        string query = r.Str("query");
                        var found = team.Parts.Where(p => query.Length == 0 || new[] { "title", "value", "footprintName", "manufacturer" }.Any(f => ((string)p[f] ?? string.Empty).Contains(query))).ToList();
                        long page = r.Long("page");
                        long size = Math.Max(1, r.Long("size"));
                        return Reply.Ok(new { items = found.Skip((int)(page * size)).Take((int)size).ToList(), total = found.Count, page, size });
                    }
                case "download":
                    {
                        string key = "teamlib/" + Hex(r.Str("md5"));
                        return objects.ContainsKey(key) ? Reply.Ok(new { url = BaseAddress + "oss/" + key, expiresAt = DateTime.Now.AddMinutes(15), ttlSeconds = 900 }) : Reply.Fail(404, "文件不存在");
                    }
                case "initLibrary":
                    return Reply.Ok(team.Parts.Select(p => new { footprintName = (string)p["footprintName"], symbolMd5 = (string)p["symbolMd5"] }).ToList());
            }
            return Reply.Fail(404, "没有此操作");
        }
    }
}
