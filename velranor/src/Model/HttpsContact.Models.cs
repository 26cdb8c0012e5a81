/*
 * Shapes for the contact, friend and VIP-package calls. The small generic classes carry the one or
 * two values a request sends; their field names are fixed and their types are left to the caller.
 * The plain classes hold what a reply lists. An order bought from a VIP package comes back as an
 * order number, its QR text and a price, and HttpPayOrderList lists such orders.
 */
using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// A request about the signed-in user.
    /// </summary>
    public class HttpUserIdInfo
    {
        /// <summary>
        /// The initializer reads Global.UserData.userid each time an instance is constructed, so an
        /// instance built before sign-in, or kept across a change of user, holds the id that was
        /// current when it was built.
        /// </summary>
        public long userid = Global.UserData.userid;
    }

    /// <summary>
    /// Only the field name key is fixed; T is chosen by the caller, so the same shape serves a
    /// search by text or by number.
    /// </summary>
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

    /// <summary>
    /// Carries the same userid and relaid pair that each HttpNewFriendInfo row holds.
    /// </summary>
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

    /// <summary>
    /// Unlike HttpVipPackageOrderInfo, which sends a package id with a price, this sends vipid with
    /// a person count.
    /// </summary>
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
        /// <summary>
        /// contactsuserid is the contact's user id; memoname sits beside nickname, and
        /// HttpModifyFriend carries a memoname together with an id.
        /// </summary>
        public long contactsuserid;
        public string nickname = string.Empty;
        public string memoname = string.Empty;
        public string faceicon = string.Empty;
    }

    public class HttpContactDataListInfo
    {
        public List<HttpContactDataInfo> list = new List<HttpContactDataInfo>();
    }

    /// <summary>
    /// The user a search found.
    /// </summary>
    public class HttpSearchContactInfo
    {
        public long userid;
        public string nickname = string.Empty;
        public string faceicon = string.Empty;
        public bool isfriend;
    }

    public class HttpAddFriendResultInfo
    {
        public bool success;
    }

    /// <summary>
    /// A friend request to me: state 0 waiting, 1 accepted, 2 rejected.
    /// </summary>
    public class HttpNewFriendInfo
    {
        public long relaid;
        public long userid;
        public string nickname = string.Empty;
        public string faceicon = string.Empty;
        public int state;
    }

    public class HttpNewFriendResultInfo
    {
        public List<HttpNewFriendInfo> list = new List<HttpNewFriendInfo>();
    }

    public class HttpUserVipInfo
    {
        public int isvip;
    }

    public class HttpVipPackageInfo
    {
        public long id;
        public string name = string.Empty;
        public float price;
        public int days;
    }

    public class HttpVipPackageList
    {
        public List<HttpVipPackageInfo> list = new List<HttpVipPackageInfo>();
    }

    /// <summary>
    /// An order to pay by scanning: its number and the text of its QR code.
    /// </summary>
    public class HttpQRCodeFromVipPack
    {
        public string ordernumber = string.Empty;
        public string qrcode = string.Empty;
        /// <summary>
        /// price is a float here, as it is in HttpVipPackageInfo, so amounts carry float rounding:
        /// 0.1, for example, is not stored exactly.
        /// </summary>
        public float price;
    }

    public class HttpPayOrderList
    {
        public List<HttpQRCodeFromVipPack> list = new List<HttpQRCodeFromVipPack>();
    }
}
