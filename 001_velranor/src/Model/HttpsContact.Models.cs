using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// A request about the signed-in user.
    /// </summary>
    public class HttpUserIdInfo
    {
        public long userid = Global.UserData.userid;
    }

    public class HttpUserSearchInfo<T>
    {
        public T key;

        public HttpUserSearchInfo(T key)
        {
            this.key = key;
        }
    }

    public class HttpFriendOperateInfo<T>
    {
        public T id;

        public HttpFriendOperateInfo(T id)
        {
            this.id = id;
        }
    }

    public class HttpModifyFriend<T, U>
    {
        public T id;
        public U memoname;

        public HttpModifyFriend(T id, U memoname)
        {
            this.id = id;
            this.memoname = memoname;
        }
    }

    public class HttpRelationshipConfrim<T, U>
    {
        public T userid;
        public U relaid;

        public HttpRelationshipConfrim(T userid, U relaid)
        {
            this.userid = userid;
            this.relaid = relaid;
        }
    }

    public class HttpReadNewMessage<T>
    {
        public T id;

        public HttpReadNewMessage(T id)
        {
            this.id = id;
        }
    }

    public class HttpVipPackageOrderInfo<T, U>
    {
        public T id;
        public U price;

        public HttpVipPackageOrderInfo(T id, U price)
        {
            this.id = id;
            this.price = price;
        }
    }

    public class HttpTeamPackageOrderInfo<T, U>
    {
        public T vipid;
        public U personcount;

        public HttpTeamPackageOrderInfo(T vipid, U personcount)
        {
            this.vipid = vipid;
            this.personcount = personcount;
        }
    }

    public class HttpContactDataInfo
    {
        public long contactsuserid;
        public string memoname = string.Empty;
        public string faceicon = string.Empty;
    }

    public class HttpContactDataListInfo
    {
        public List<HttpContactDataInfo> list = new List<HttpContactDataInfo>();
    }

    public class HttpSearchContactInfo
    {
    }

    public class HttpAddFriendResultInfo
    {
    }

    public class HttpNewFriendResultInfo
    {
    }

    public class HttpUserVipInfo
    {
        public int isvip;
    }

    public class HttpVipPackageInfo
    {
    }

    public class HttpVipPackageList
    {
        public List<HttpVipPackageInfo> list = new List<HttpVipPackageInfo>();
    }

    public class HttpQRCodeFromVipPack
    {
    }

    public class HttpPayOrderList
    {
    }
}
