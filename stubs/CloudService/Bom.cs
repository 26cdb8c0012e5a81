using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CloudService
{
    /// <summary>
    /// A design file on the cloud, its members, versions and BOMs.
    /// </summary>
    public class DesignFile
    {
        public long Id;
        public string Guid;
        public string Name;
        public long GroupOwner;
        public long UploadOwner;
        public readonly List<long> Members = new List<long>();
        public readonly List<JObject> Versions = new List<JObject>();
        public readonly List<BomList> Boms = new List<BomList>();
    }

    /// <summary>
    /// A named list of BOM rows: a BOM of a design file (12014-12020) or a BOM page of a diagram
    /// (10007-10011).
    /// </summary>
    public class BomList
    {
        public long Id;
        public string Name;
        public string DiagramGuid;
        public JArray Rows = new JArray();
    }

    public partial class CloudServer
    {
        public const int CodeNotMember = 3001;
        public const int CodeNoRight = 3002;
        public const int CodeBomNameTaken = 3003;
        public const int CodeNotFound = 3004;

        private readonly List<DesignFile> designFiles = new List<DesignFile>();
        private readonly List<BomList> bomPages = new List<BomList>();
        private long nextBomId = 1;

        private void RegisterBom()
        {
            OldAction("GetSeverTime10001", r => Reply.Ok(new { time = DateTime.Now }), true);
            OldAction("ChangeBomPageInfo10007", r =>
            {
                string guid = r.Str("diagramguid");
                long id = r.Long("autoid");
                BomList page = bomPages.FirstOrDefault(p => p.Id == id && p.DiagramGuid == guid);
                if (bomPages.Any(p => p.DiagramGuid == guid && p.Name == r.Str("name") && p != page))
                {
                    return Reply.Fail(CodeBomNameTaken, "BOM名称已存在");
                }
                if (page == null)
                {
                    page = new BomList { Id = nextBomId++, DiagramGuid = guid };
                    bomPages.Add(page);
                }
                page.Name = r.Str("name");
                return Reply.Ok(new { autoid = page.Id, name = page.Name, diagramguid = guid });
            });
            OldAction("GetBomPageList10008", r =>
            {
                var pages = bomPages.Where(p => p.DiagramGuid == r.Str("diagramguid")).ToList();
                return Reply.Ok(Paged(pages.Select(p => new { autoid = p.Id, name = p.Name, diagramguid = p.DiagramGuid }), r.Long("pageindex"), r.Long("pagesize")));
            });
            OldAction("DelBomPage10009", r =>
            {
                BomList page = bomPages.FirstOrDefault(p => p.Id == r.Long("autoid") && p.DiagramGuid == r.Str("diagramguid"));
                if (page == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此BOM");
                }
                bomPages.Remove(page);
                return Reply.Ok(new { autoid = page.Id, name = page.Name, diagramguid = page.DiagramGuid });
            });
            OldAction("GetBomPageDataList10010", r =>
            {
                BomList page = bomPages.FirstOrDefault(p => p.Id == r.Long("autoid"));
                return page == null ? Reply.Fail(CodeNotFound, "没有此BOM") : Reply.Ok(new { list = page.Rows });
            });
            OldAction("ChangeBomPageDataList10011", r =>
            {
                JObject data = JObject.Parse(r.Str("dataentity"));
                long id = (long)data["userboommodel"]["autoid"];
                BomList page = bomPages.FirstOrDefault(p => p.Id == id);
                if (page == null)
                {
                    return Reply.Fail(CodeNotFound, "没有此BOM");
                }
                page.Rows = (JArray)data["reladevicelist"];
                return Reply.Ok(new Dictionary<string, string> { { "autoid", id.ToString() } });
            });

            OldAction("GetUserBomList12004", r =>
            {
                var mine = designFiles.Where(f => f.Members.Contains(r.User.Id)).ToList();
                return Reply.Ok(Paged(mine.Select(f => new { autoid = f.Id, name = f.Name, diagramguid = f.Guid }), r.Long("pageindex"), r.Long("pagesize")));
            });
            OldAction("GetBomMemberInfo12005", r => OnFile(r, false, f => Reply.Ok(new
            {
                list = f.Members.Select(id => users.First(u => u.Id == id)).Select(u => new
                {
                    relaid = u.Id,
                    userid = u.Id,
                    nickname = u.Nickname,
                    faceicon = u.Faceicon,
                    isgroupowners = u.Id == f.GroupOwner,
                    isuploadowners = u.Id == f.UploadOwner
                }).ToList()
            })));
            OldAction("DeleteMemberInfo12006", r => OnFile(r, true, f =>
            {
                foreach (long id in r.Body["idlist"].Select(t => Convert.ToInt64((string)t)).Where(id => id != f.GroupOwner))
                {
                    f.Members.Remove(id);
                    if (f.UploadOwner == id)
                    {
                        f.UploadOwner = f.GroupOwner;
                    }
                }
                return Reply.Ok(new { success = true });
            }));
            OldAction("AddMemberInfo12007", r => OnFile(r, true, f =>
            {
                foreach (long id in r.Body["idlist"].Select(t => Convert.ToInt64((string)t)))
                {
                    if (users.All(u => u.Id != id))
                    {
                        return Reply.Fail(CodeNoUser, "用户不存在");
                    }
                    if (!f.Members.Contains(id))
                    {
                        f.Members.Add(id);
                    }
                }
                return Reply.Ok(new { success = true });
            }));
            OldAction("ChangeUpdatePermission12008", r => OnFile(r, true, f =>
            {
                if (!f.Members.Contains(r.Long("targetuserid")))
                {
                    return Reply.Fail(CodeNotMember, "不是成员");
                }
                f.UploadOwner = r.Long("targetuserid");
                return Reply.Ok(new { success = true });
            }));
            OldAction("RegainUpdatePermission12009", r => OnFile(r, true, f =>
            {
                f.UploadOwner = f.GroupOwner;
                return Reply.Ok(new { success = true });
            }));
            OldAction("CheckIsPermissionAndGetToken12010", r =>
            {
                DesignFile file = designFiles.FirstOrDefault(f => f.Guid == r.Str("guid"));
                if (file != null && file.UploadOwner != r.User.Id)
                {
                    return Reply.Fail(CodeNoRight, "没有更新权限");
                }
                return Reply.Ok(UploadToken("dsn", r.Str("guid") + "/"));
            });
            OldAction("UploadFileInfo12012", r =>
            {
                DesignFile file = designFiles.FirstOrDefault(f => f.Guid == r.Str("guid"));
                if (file == null)
                {
                    file = new DesignFile { Id = nextBomId++, Guid = r.Str("guid"), Name = Uri.UnescapeDataString(r.Str("objurl").Split('/').Last()), GroupOwner = r.User.Id, UploadOwner = r.User.Id };
                    file.Members.Add(r.User.Id);
                    designFiles.Add(file);
                }
                else if (file.UploadOwner != r.User.Id)
                {
                    return Reply.Fail(CodeNoRight, "没有更新权限");
                }
                long versign = file.Versions.Count + 1;
                file.Versions.Add(new JObject
                {
                    ["autoid"] = versign,
                    ["pcbid"] = file.Id,
                    ["userid"] = r.User.Id,
                    ["versign"] = versign,
                    ["pcburl"] = r.Str("objurl"),
                    ["pcbmd5"] = r.Str("md5"),
                    ["pcbsize"] = r.Long("filesize"),
                    ["createtime"] = DateTime.Now,
                    ["filekey"] = r.Str("key")
                });
                return Reply.Ok(new { versign });
            });
            OldAction("GetNewestVersionFileInfo12011", r => OnFile(r, false, f => f.Versions.Count == 0 ? Reply.Fail(CodeNotFound, "没有版本") : Reply.Ok(new { model = f.Versions.Last() })));
            OldAction("MemberExitProject12013", r => OnFile(r, false, f =>
            {
                if (f.GroupOwner == r.User.Id)
                {
                    return Reply.Fail(CodeNoRight, "组长不能退出");
                }
                f.Members.Remove(r.User.Id);
                if (f.UploadOwner == r.User.Id)
                {
                    f.UploadOwner = f.GroupOwner;
                }
                return Reply.Ok(new { success = true });
            }));
            OldAction("GetBomList12014", r => OnFile(r, false, f => Reply.Ok(new { list = f.Boms.Select(b => new { boomid = f.Id, boomchildid = b.Id, name = b.Name }).ToList() })));
            OldAction("AddBomBaseInfo12015", r => OnFile(r, false, f =>
            {
                if (f.Boms.Any(b => b.Name == r.Str("bomname")))
                {
                    return Reply.Fail(CodeBomNameTaken, "BOM名称已存在");
                }
                var bom = new BomList { Id = nextBomId++, Name = r.Str("bomname") };
                f.Boms.Add(bom);
                return Reply.Ok(new { success = true, autoid = bom.Id });
            }));
            OldAction("ModifyBomName12016", r => OnBom(r, (f, b) =>
            {
                if (f.Boms.Any(x => x.Name == r.Str("bomname") && x != b))
                {
                    return Reply.Fail(CodeBomNameTaken, "BOM名称已存在");
                }
                b.Name = r.Str("bomname");
                return Reply.Ok(new { success = true });
            }));
            OldAction("DeleteBom12017", r => OnBom(r, (f, b) =>
            {
                f.Boms.Remove(b);
                return Reply.Ok(new { success = true });
            }));
            OldAction("AddBomPart12018", r => OnBom(r, (f, b) =>
            {
                foreach (JToken row in JObject.Parse(r.Str("dataentity"))["reladevicelist"])
                {
                    b.Rows.Add(row);
                }
                return Reply.Ok(new { success = true });
            }));
            OldAction("UpdateBomPart12019", r => OnBom(r, (f, b) =>
            {
                b.Rows = (JArray)JObject.Parse(r.Str("dataentity"))["reladevicelist"];
                return Reply.Ok(new { success = true });
            }));
            OldAction("GetBomPartInfo12020", r => OnBom(r, (f, b) => Reply.Ok(new { list = b.Rows })));
        }

        /// <summary>
        /// Runs the action on the design file of the request (id and guid), for its members, or for
        /// its group owner only.
        /// </summary>
        private Reply OnFile(Request r, bool ownerOnly, Func<DesignFile, Reply> action)
        {
            DesignFile file = designFiles.FirstOrDefault(f => (f.Id == r.Long("id") || r.Long("id") <= 0) && (r.Str("guid").Length == 0 || f.Guid == r.Str("guid")));
            if (file == null)
            {
                return Reply.Fail(CodeNotFound, "没有此文件");
            }
            if (!file.Members.Contains(r.User.Id))
            {
                return Reply.Fail(CodeNotMember, "不是成员");
            }
            if (ownerOnly && file.GroupOwner != r.User.Id)
            {
                return Reply.Fail(CodeNoRight, "只有组长可以操作");
            }
            return action(file);
        }

        private Reply OnBom(Request r, Func<DesignFile, BomList, Reply> action)
        {
            return OnFile(r, false, f =>
            {
                BomList bom = f.Boms.FirstOrDefault(b => b.Id == r.Long("childid"));
                return bom == null ? Reply.Fail(CodeNotFound, "没有此BOM") : action(f, bom);
            });
        }

        /// <summary>
        /// A temporary token to store objects in a folder of its own under prefix (so that no upload
        /// overwrites another) in the bucket of this stand-in's storage.
        /// </summary>
        private object UploadToken(string bucket, string prefix)
        {
            return new
            {
                success = true,
                secretToken = new { endpoint = BaseAddress + "oss", accessKeyId = "stand-in", accessKeySecret = "stand-in", securityToken = Guid.NewGuid().ToString("N"), expiration = DateTime.Now.AddHours(1) },
                fileUploadParam = new { ossFilename = prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + "/", bucketName = bucket, demoPic = BaseAddress + "oss/" + bucket },
                attachid = 0
            };
        }
    }
}
