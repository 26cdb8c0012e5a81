/*
 * Relays messages between the EDA client plug-ins and the desktop views. Most methods named
 * ..._EndResult take a plug-in's reply and post it to the view through Global.SendViewCmd, while
 * AdjustRefAndValue_EndResult and RenameRef_EndResult show a tip dialog instead. The remaining
 * methods build a command model and send it to a plug-in. A market resource request is answered in
 * two steps: GetMarketResPath replies at once, and for an unknown resource it stores the asking
 * client and id so SendMarketResPathResult can send a second reply. Login is checked, and the
 * login page opened, before a resource path or the user's id is handed out.
 */
using velranor.Model;
using velranor.Servers;
using velranor.View;
using DranoTro.Model;
using System;
using System.Linq;
using System.Threading;

namespace velranor.Controller
{
    /// <summary>
    /// Holds at most one pending market-resource request at a time, in curClient and curResId; no
    /// other method keeps state between calls.
    /// </summary>
    public class DSNCtr : BaseCtr
    {
        /// <summary>
        /// 放置模块的结果
        /// </summary>
        /// <param name="result"></param>
        public void SelectModule_EndResult(SelectModule_EndResult result)
        {
            Global.SendViewCmd(ViewCmd.SelectModule_EndResult, result);
        }

        /// <summary>
        /// 放置Dsn模块
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="m"></param>
        public void PlaceDSNModule(string fileName, PlaceDSNModuleData m)
        {
            Global.SendCmdToClient(fileName, EDAClientCmd.PlaceDSNModule, m);
        }

        public void PlaceDsnLibPartModule(string fileName, PlaceLibPartData m)
        {
            Global.SendCmdToClientByFileName(fileName, EDAClientCmd.PlaceDsnLibPartModule, m);
        }

        //当连接的时候
        public void ShowMainView(Client client)
        {
            Global.SendViewCmd(ViewCmd.ShowMainView, client);
        }

        ////DSN取模块数据返回结果
        public void GetMarketModuleData_Result(GetMarketModuleDataReturn result)
        {
            Global.SendViewCmd(ViewCmd.GetMarketModuleData_EndResult, result);
        }

        /// <summary>
        /// The plug-in that last asked for a market resource, and the resource: a fetch by id
        /// (SendMarketResPathResult) answers it.
        /// </summary>
        Client curClient = null;
        /// <summary>
        /// Set to empty only at construction. SendMarketResPathResult falls back to it when the
        /// fetched record carries no id, so after curClient is cleared it can still hold an id from
        /// an earlier request.
        /// </summary>
        string curResId = string.Empty;
        //处理市场资源返回结果
        public void GetMarketResPath(GetMarketResPath m, Client cli)
        {
            // Every exit below sends this same object. DatPath is left unset on the status 4 and
            // status 6 replies.
            var ret = new GetMarketResPath();
            ret.ResId = m.ResId;
            // The second isLogin check reads the state after ShowLoginPage returns, so a failed or
            // dropped login answers status 4 with "Need to Login".
            if (!Global.UserData.isLogin)
            {
                Global.GetCtr<FileCtr>().ProcessesWindowTop("0");
                Global.mainForm.ShowLoginPage();
                if (!Global.UserData.isLogin)
                {
                    Global.SendResultToClient(cli, EDAClientCmd.GetMarketResPath_EndResult, ret, 4, "Need to Login");
                    return;
                }
                // After a login made here, the thread is blocked for three seconds before the
                // resource lookup, which delays this reply by at least that long.
                Thread.Sleep(3000);
            }

            //判断是否是自己的上传的模块
            var f = Global.GetCtr<MarketCtl>().getResourceFromId(ret.ResId);
            // An unknown resource is not an error: the client gets status 0 with an empty DatPath,
            // and a later fetch by id answers it.
            if (f == null)
            {
                ret.DatPath = string.Empty;
                // Only one pending request is kept. A second unknown id before the follow-up
                // replaces the client and id stored here, and the earlier client then gets no
                // second reply.
                curClient = cli;
                curResId = m.ResId;
            }
            else
            {
                // Access goes to the uploader, or to anyone when userauthority is 2. For example,
                // uploaduserid 5, current userid 7 and userauthority 1 give status 6 "Need to buy"
                // with no DatPath.
                if (f.uploaduserid != Global.UserData.userid && f.userauthority != 2)
                {
                    Global.GetCtr<FileCtr>().ProcessesWindowTop("0");
                    Global.SendResultToClient(cli, EDAClientCmd.GetMarketResPath_EndResult, ret, 6, "Need to buy");
                    return;
                }
                // List.Find returns the first file whose filetype is 2, or null. With no such file
                // the client still gets status 0, but with an empty DatPath.
                var sf = f.filelist.Find(r => r.filetype == 2);
                if (sf == null) ret.DatPath = string.Empty;
                else
                {
                    ret.DatPath = Global.GetCtr<MarketCtl>().getFileFromUrl(sf.fileurl, sf.filekey, true);
                }
            }
            // Status 0 covers both a found path and an unknown resource, so the client tells them
            // apart only by whether DatPath is empty.
            Global.SendResultToClient(cli, EDAClientCmd.GetMarketResPath_EndResult, ret, 0, "");
        }


        
        /// <summary>
        /// Replies to the plug-in, not to the view: status 0 with the current user's id as a
        /// string, or status 4 when the user is still not logged in after the login page. Unlike
        /// GetMarketResPath, no pause follows a login made here.
        /// </summary>
        public void GetSelfId_Result(Client cli)
        {
            var ret = new GetSeleId();
            if (!Global.UserData.isLogin)
            {
                Global.mainForm.ShowLoginPage();
                if (!Global.UserData.isLogin)
                {
                    Global.GetCtr<FileCtr>().ProcessesWindowTop("0");
                    Global.SendResultToClient(cli, EDAClientCmd.GetSelfId_EndResult, ret, 4, "Need to Login");
                    return;
                }
            }
            ret.UserId = Global.UserData.userid.ToString();
            Global.SendResultToClient(cli, EDAClientCmd.GetSelfId_EndResult, ret, 0, "");
        }


        /// <summary>
        /// Second half of the lookup started by GetMarketResPath. It answers the stored curClient
        /// with the local path of the record's filetype 2 file.
        /// </summary>
        public void SendMarketResPathResult(HttpResourceFile resource)
        {
            var ret = new GetMarketResPath();
            // The id comes from the first entry in the record's list. A null record or an empty
            // list falls back to curResId.
            ret.ResId = resource?.list.FirstOrDefault()?.resid.ToString() ?? curResId;
            if (curClient == null)
            {
                Global.SendResultToClient(curClient, EDAClientCmd.GetMarketResPath_EndResult, ret, 3, "No data");
                return;
            }
            if (resource == null) ret.DatPath = string.Empty;
            else
            {
                var sf = resource.list.Find(r => r.filetype == 2);
                if (sf == null) ret.DatPath = string.Empty;
                else
                    ret.DatPath = Global.GetCtr<MarketCtl>().getFileFromUrl(sf.fileurl, sf.filekey, true);
            }
            // Status 3 "No data" when no file was had.
            bool found = ret.DatPath.Length > 0;
            Global.SendResultToClient(curClient, EDAClientCmd.GetMarketResPath_EndResult, ret, found ? 0 : 3, found ? string.Empty : "No data");
            // Clearing curClient ends the pending request, so a repeated call with nothing pending
            // takes the curClient == null branch above.
            curClient = null;
        }



        /// <summary>
        /// dsn放置Package收到的数据
        /// </summary>
        /// <param name="info"></param>
        public void GetDsnAllPackageInfo_EndResult(DsnPackageInfo info)
        {
            Global.SendViewCmd(ViewCmd.GetDsnAllPackageInfo_EndResult, info);
        }


        /// <summary>
        /// olb放置Package收到的数据
        /// </summary>
        /// <param name="info"></param>
        public void GetOlbAllPackageInfo_EndResult(DsnPackageInfo info)
        {
            Global.SendViewCmd(ViewCmd.GetOlbAllPackageInfo_EndResult, info);
        }

        /// <summary>
        /// olb放置Package收到的数据
        /// </summary>
        /// <param name="info"></param>
        public void GetOlbObjectPackageInfo_EndResult(DsnPackageInfo info)
        {
            Global.SendViewCmd(ViewCmd.GetOlbObjectPackageInfo_EndResult, info);
        }

        /// <summary>
        /// 吸附性切换
        /// </summary>
        /// <param name="sta"></param>
        public void SwitchStickOrNotStick(FileStatus sta)
        {
            // The model carries no fields, so the command type alone tells the plug-in what to do.
            SetToStick m = new SetToStick();
            Global.SendCmdToClient(sta.client, EDAClientCmd.SwitchStickOrNotStick, m);
        }

        /// <summary>
        /// 吸附性切换结果
        /// </summary>
        /// <param name="result"></param>
        public void SwitchStickOrNotStick_EndResult(SetPlaceReturnResult result)
        {
            Global.SendViewCmd(ViewCmd.SwitchStickOrNotStick, result);
        }

        /// <summary>
        /// dsn设置端口类型
        /// </summary>
        /// <param name="sta"></param>
        /// <param name="type"></param>
        public void SetPlacePortType(FileStatus sta, int type)
        {
            SetPlacePortOrOffpageType m = new SetPlacePortOrOffpageType();
            // type is passed to the plug-in without any range check.
            m.Type = type;
            Global.SendCmdToClient(sta.client, EDAClientCmd.SetPlacePortType, m);
        }

        /// <summary>
        /// 设置PlacePort 类型返回
        /// </summary>
        /// <param name="result"></param>
        public void SetPlacePortType_EndResult(SetPlaceReturnResult result)
        {
            Global.SendViewCmd(ViewCmd.SetPlacePortOrOffpageResult, result);
        }

        /// <summary>
        /// 设置Page 类型
        /// </summary>
        /// <param name="sta"></param>
        /// <param name="type"></param>
        public void SetPlaceOffpageType(FileStatus sta, int type)
        {
            SetPlacePortOrOffpageType m = new SetPlacePortOrOffpageType();
            m.Type = type;
            Global.SendCmdToClient(sta.client, EDAClientCmd.SetPlaceOffpageType, m);
        }

        /// <summary>
        /// 设置Page 类型返回
        /// </summary>
        /// <param name="result"></param>
        public void SetPlaceOffpageType_EndResult(SetPlaceReturnResult result)
        {
            // Port and offpage replies share one view command, so the view cannot tell from the
            // command which of the two answered.
            Global.SendViewCmd(ViewCmd.SetPlacePortOrOffpageResult, result);
        }

        /// <summary>
        /// 调整位号与值
        /// </summary>
        /// <param name="sta"></param>
        public void AdjustRefAndValue(FileStatus sta)
        {
            BaseCmdModel m = new BaseCmdModel();
            Global.SendCmdToClient(sta.client, EDAClientCmd.AdjustRefAndValue, m);
        }

        /// <summary>
        /// 调整完成返回
        /// </summary>
        /// <param name="result"></param>
        public void AdjustRefAndValue_EndResult(BaseCmdModel result)
        {
            // The tip is shown modally and on top, so the calling thread waits until the user
            // closes it. The reply's contents are not read.
            var msg = new MessageBoxDialog(MessageBoxType.Tip_Mesage);
            msg.ShowMessage("成功", "位号位置调整完成");
            msg.TopMost = true;
            msg.ShowDialog();
        }

        /// <summary>
        /// 重命名指示
        /// </summary>
        /// <param name="sta"></param>
        /// <param name="type"></param>
        public void RenameRef(FileStatus sta, int type)
        {
            SetPlacePortOrOffpageType m = new SetPlacePortOrOffpageType();
            m.Type = type;
            Global.SendCmdToClient(sta.client, EDAClientCmd.RenameRef, m);
        }

        public void RenameRef_EndResult(BaseCmdModel result)
        {
            var msg = new MessageBoxDialog(MessageBoxType.Tip_Mesage);
            msg.ShowMessage("成功", "位号重命名完成");
            msg.TopMost = true;
            msg.ShowDialog();
        }


        /// <summary>
        /// 获取文档编辑页面信息
        /// </summary>
        /// <param name="result"></param>
        public void GetActiveProPages_EndResult(GetActiveProPages_EndResult result)
        {
            Global.SendViewCmd(ViewCmd.GetActiveProPages_EndResult, result);
        }


        /// <summary>
        /// Nothing is released per port, and curClient and curResId keep their values when a client
        /// goes away.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {

        }
    }
}
