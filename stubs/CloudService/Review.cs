using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace CloudService
{
    /// <summary>
    /// A design shared for review: its JSON in storage once confirmed, and the issue pins on it.
    /// </summary>
    public class Share
    {
        public string Uuid;
        public string Code;
        public string Name;
        public string Description;
        public long Owner;
        public string Md5 = string.Empty;
        public string ObjectKey = string.Empty;
        public DateTime UpdatedAt = DateTime.Now;
        public readonly List<JObject> Pins = new List<JObject>();
    }

    public partial class CloudServer
    {
        private readonly List<Share> shares = new List<Share>();
        private readonly Random shareRandom = new Random();
        private long nextPinId = 1;

        private void RegisterReview()
        {
            NewAction("api/audit", ReviewAction);
            OldAction("GetUploadTempToken13002", r => Reply.Ok(new
            {
                success = true,
                presignedUrl = ObjectUrl("share", r.User.Id + "/" + Guid.NewGuid().ToString("N") + r.Str("ext")),
                dataid = nextLibId++
            }));
        }

        private Reply ReviewAction(NewRequest r)
        {
            string action = r.Rest.LastOrDefault();
            if (action == "initShareCom")
            {
                string code;
                do
                {
                    code = new string(Enumerable.Range(0, 6).Select(i => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[shareRandom.Next(32)]).ToArray());
                }
                while (shares.Any(s => s.Code == code));
                var created = new Share { Uuid = Guid.NewGuid().ToString(), Code = code, Name = r.Str("name"), Description = r.Str("description"), Owner = r.User.Id };
                shares.Add(created);
                return Reply.Ok(new { shareCode = created.Code, uuid = created.Uuid });
            }
            if (action == "listMyShareCom")
            {
                return Reply.Ok(shares.Where(s => s.Owner == r.User.Id).Select(s => new { uuid = s.Uuid, name = s.Name, description = s.Description, available = s.Md5.Length > 0, shareCode = s.Code, shareCodeExpiresAt = s.UpdatedAt.AddDays(30), updatedAt = s.UpdatedAt }).ToList());
            }
            Share share = shares.FirstOrDefault(s => r.Rest.Length > 1 && s.Code == r.Rest[0]);
            if (share == null)
            {
                return Reply.Fail(404, "分享码不存在");
            }
            string key = "audit/" + share.Code + "/" + Hex(r.Str("md5"));
            switch (action)
            {
                case "presignJson":
                    if (share.Owner != r.User.Id)
                    {
                        return Reply.Fail(403, "不是分享者");
                    }
                    return Presigned(key, r);
                case "confirmJson":
                    if (share.Owner != r.User.Id)
                    {
                        return Reply.Fail(403, "不是分享者");
                    }
                    if (!objects.TryGetValue(key, out byte[] stored) || stored.Length != r.Long("fileSize") || Convert.ToBase64String(MD5.Create().ComputeHash(stored)) != r.Str("md5"))
                    {
                        return Reply.Fail(404, "文件未上传");
                    }
                    share.Md5 = r.Str("md5");
                    share.ObjectKey = key;
                    share.UpdatedAt = DateTime.Now;
                    return Reply.Ok();
                case "deleteShareCom":
                    if (share.Owner != r.User.Id)
                    {
                        return Reply.Fail(403, "不是分享者");
                    }
                    shares.Remove(share);
                    return Reply.Ok();
            }
            if (share.ObjectKey.Length == 0)
            {
                return Reply.Fail(404, "文件未上传");
            }
            switch (action)
            {
                case "getComponents":
                    return Reply.Ok(new { uuid = share.Uuid, name = share.Name, description = share.Description, md5 = share.Md5, objectKey = share.ObjectKey, downloadUrl = BaseAddress + "oss/" + share.ObjectKey });
                case "downloadJson":
                    return Reply.Ok(new { url = BaseAddress + "oss/" + share.ObjectKey, expiresAt = DateTime.Now.AddMinutes(15), ttlSeconds = 900 });
                case "listIssuePins":
                    return Reply.Ok(share.Pins);
                case "createIssuePins":
                    var pin = new JObject
                    {
                        ["id"] = nextPinId++,
                        ["uuid"] = Guid.NewGuid().ToString(),
                        ["content"] = r.Str("content"),
                        ["x"] = r.Body["x"],
                        ["y"] = r.Body["y"],
                        ["layer"] = r.Str("layer"),
                        ["status"] = "open",
                        ["createdBy"] = r.User.Id,
                        ["createdByName"] = r.User.Nickname,
                        ["createdAt"] = DateTime.Now,
                        ["updatedAt"] = DateTime.Now
                    };
                    share.Pins.Add(pin);
                    return Reply.Ok(pin);
            }
            JObject found = share.Pins.FirstOrDefault(p => r.Rest.Length > 3 && (string)p["id"] == r.Rest[2]);
            if (found == null)
            {
                return Reply.Fail(404, "没有此批注");
            }
            switch (action)
            {
                case "getIssuePins":
                    return Reply.Ok(found);
                case "updateIssuePins":
                    foreach (string field in new[] { "content", "x", "y", "layer", "status" })
                    {
                        found[field] = r.Body[field];
                    }
                    found["updatedAt"] = DateTime.Now;
                    return Reply.Ok(found);
                case "deleteIssuePins":
                    if ((long)found["createdBy"] != r.User.Id && share.Owner != r.User.Id)
                    {
                        return Reply.Fail(403, "只能删除自己的批注");
                    }
                    share.Pins.Remove(found);
                    return Reply.Ok();
            }
            return Reply.Fail(404, "没有此操作");
        }
    }
}
