/*
 * Plain data classes matching JSON from the newer backend's login, team, member, quota, issue-pin
 * and component responses. Fields are public with defaults rather than nulls. Ids start at -1 or
 * 0, strings are empty, lists are new and empty, and DateTime fields are DateTime.MinValue. A
 * response missing a field therefore leaves a recognizable default instead of null.
 */
using System;
using System.Collections.Generic;

namespace velranor.Model
{
    public class NewHttpsLogin_DataUser
    {
        public long id = -1;
        public string phoneCountryCode = string.Empty;
        public string phoneNumber = string.Empty;
        public string nickname = string.Empty;
        public string avatar = string.Empty;
        /// <summary>
        /// faceIcon starts as the bundled Tab_user resource image, so it is never null by default,
        /// unlike avatar, which is only a string.
        /// </summary>
        public System.Drawing.Image faceIcon = Properties.Resources.Tab_user;
    }

    public class NewHttpsLogin_DataVip
    {
        public bool active = false;
        public long remainingDays = 0;
        public long planMembers = 0;
    }

    public class NewHttpsLogin_DataMeta
    {
        /// <summary>
        /// new DateTime() is DateTime.MinValue, the default every DateTime field in these classes
        /// shares.
        /// </summary>
        public DateTime serverTime = new DateTime();
        public int unreadMsg = 0;
    }

    public class NewHttpsGetMyTeams_TeamInfo
    {
        public long teamid = -1;
        public long ownerid = -1;
        public string teamname = string.Empty;
        public string teamDescription = string.Empty;
        public string teamCode = string.Empty;
        public DateTime expiredtime = new DateTime();
        public DateTime createtime = new DateTime();
        public DateTime updatetime = new DateTime();
    }

    public class NewHttpsGetMyTeams_Data
    {
        /// <summary>
        /// teams holds full team records, while teamCodes carries codes only; nothing here keeps
        /// the two lists in step.
        /// </summary>
        public List<NewHttpsGetMyTeams_TeamInfo> teams = new List<NewHttpsGetMyTeams_TeamInfo>();
        public long userId = -1;
        public List<string> teamCodes = new List<string>();
    }

    /// <summary>
    /// Same fields as NewHttpsGetMyTeams_TeamInfo, except that the team code field is spelled
    /// teamcode.
    /// </summary>
    public class NewHttpsCreateTeam_Data
    {
        public long teamid = -1;
        public long ownerid = -1;
        public string teamname = string.Empty;
        public string teamDescription = string.Empty;
        public string teamcode = string.Empty;
        public DateTime expiredtime = new DateTime();
        public DateTime createtime = new DateTime();
        public DateTime updatetime = new DateTime();
    }

    /// <summary>
    /// The created team is typed as NewHttpsGetMyTeams_TeamInfo, not NewHttpsCreateTeam_Data.
    /// </summary>
    public class NewHttpsCreateTeam_Return
    {
        public string teamCode  = string.Empty; //新创建团队编号
        public long userId = -1;//用户id
        public NewHttpsGetMyTeams_TeamInfo team = new NewHttpsGetMyTeams_TeamInfo();//团队信息
    }

    public class NewHttpsAddTeamMember_Data
    {
        /// <summary>
        /// The trailing comments on the next fields show sample JSON values.
        /// </summary>
        public  long id = -1;
        public long teamid = -1;// 1,
        public long userid = -1;//":1,
        public bool isAdmin = false;//true,
        public DateTime createtime = new DateTime();
    }

    public class NewHttpsAddTeamMember_Return
    {
        public long userId = -1;
        public NewHttpsAddTeamMember_Data member = new NewHttpsAddTeamMember_Data();
    }

    public class NewHttpsGetMembersInfo_Data
    {
        public long userId = -1;
        public string displayName = string.Empty;
        public string avatar = string.Empty;
        public bool isAdmin = false;//true,
        public DateTime joinTime = new DateTime();//2026-02-06T08:51:37.721Z
    }
    /// <summary>
    /// members starts as an empty list, so a reply without members still enumerates safely as zero
    /// entries.
    /// </summary>
    public class NewHttpsGetMembersInfo_Return
    {
        public long userId = -1;
        public string teamCode  = string.Empty;
        public List<NewHttpsGetMembersInfo_Data> members = new List<NewHttpsGetMembersInfo_Data>();  
    }

    /// <summary>
    /// remaining is stored as received, not computed from total and used. For example, total 10 and
    /// used 4 does not set remaining to 6 here.
    /// </summary>
    public class NewHttpsGetTeamQuota_Return
    {
        public long total = 0;
        public long used = 0;
        public long usedByOthers = 0;
        public long usedByOwner = 0;
        public long remaining = 0;
    }

    /// <summary>
    /// x and y are floats and layer is a string, so pin positions keep fractional coordinates.
    /// </summary>
    public class NewHttpsCreateIssuePins_Return
    {
        public long id = 0;
        public string uuid = string.Empty;
        public string content = string.Empty;
        public float x = 0f;
        public float y = 0f;
        public string layer = string.Empty;
        public string status = string.Empty;
        public long createdBy = 0;
        public string createdByName = string.Empty;
        public DateTime createdAt = new DateTime();
        public DateTime updatedAt = new DateTime();
    }

    /// <summary>
    /// md5 and downloadUrl arrive together with objectKey; this class only stores them.
    /// </summary>
    public class NewHttpsGetComponents_Return
    {
        public string uuid = string.Empty;
        public string name = string.Empty;
        public string description = string.Empty;
        public string md5 = string.Empty;
        public string objectKey = string.Empty;
        public string downloadUrl =string.Empty;
    }
}
