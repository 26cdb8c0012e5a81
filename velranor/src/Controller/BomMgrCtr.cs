/*
 * Keeps the BOM state of the desktop side and links three channels: commands to EDA client
 * plug-ins (Global.SendCmdToClient), numbered HTTP requests (Global.SendHttpClient) whose *_Result
 * methods are their callbacks, and view notifications (Global.SendViewCmd). Parts generated by a
 * plug-in are collected in BomALLBomList and tagged with the port and file they came from, while
 * BOM pages live in bomPageDataList, with one page selectable as SelBomPageData. Most request
 * methods store their context in shared fields (curFileId, curGuid, curBoomId, curFileName,
 * freshFlag, pageIndex, readBomPageId), and the matching callback reads those fields, so it uses
 * whatever the latest request set. Callbacks write replies through FileCtr under composite keys
 * such as "id&guid", and the cache readers near the end parse the same keys back from JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using velranor.Model;

namespace velranor.Controller
{
    /// <summary>
    /// BOM管理类
    /// </summary>
    public class BomMgrCtr : BaseCtr
    {
        /// <summary>
        /// 缓存生成BOM的文件名
        /// </summary>
        private readonly Dictionary<int, string> bomFileName = new Dictionary<int, string>();
        /// <summary>
        /// 当前选择的Bom文件
        /// </summary>
        public BomItemPageData SelBomPageData { get; private set; }
        /// <summary>
        /// BOM页面数据
        /// </summary>
        private List<BomItemPageData> bomPageDataList = new List<BomItemPageData>();
        /// <summary>
        /// Returns the controller's own list object, not a copy, so a caller that adds or removes
        /// items changes the pages this controller searches.
        /// </summary>
        public List<BomItemPageData> BomItemPageDataList
        {
            get { return bomPageDataList; }
            private set { bomPageDataList = value; }
        }
        /// <summary>
        /// BOM的所有零件表
        /// </summary>
        private List<GenerateBOM_Result_Item> BomALLBomList = new List<GenerateBOM_Result_Item>();
        /// <summary>
        /// 是否存在重名BOM
        /// </summary>
        public bool IsRepeatBomName(string BomName)
        {
            // Looks up the current design's server file record in the cached file list, then that
            // file's cached 12014 BOM list, and reports a match only on an exact, case-sensitive
            // name. With no current client, no cached record or no cached list the answer is
            // false, so a name counts as free whenever nothing is cached yet.
            var info = getBomInfoByStatus(Global.CurClient);
            if (info == null)
            {
                return false;
            }
            // The cache key is autoid&name, the same key GetBomList12014_Result writes, for
            // example "42&board.dsn".
            var list = GetBomList(info.autoid, info.name);
            if (list == null)
            {
                return false;
            }
            var bom = list.Find(x => x.name == BomName);
            if (bom == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 导出excel文件
        /// </summary>
        public void toExcel(List<BomMgrItem> list,string path)
        {
            // Builds the sheet row by row: row 0 holds the seven headers and item i goes to row i
            // + 1, so a two-item list fills rows 1 and 2 with the sequence numbers "1" and "2".
            var helper = new NPOIHelper();
            helper.SetValue(0, 0, "序号");
            helper.SetValue(0, 1, "位号");
            helper.SetValue(0, 2, "值");
            helper.SetValue(0, 3, "料号");
            helper.SetValue(0, 4, "料号名");
            helper.SetValue(0, 5, "PCB封装");
            helper.SetValue(0, 6, "数量");
            // Column widths follow the header order: references get the widest column because they
            // hold the comma-joined PartRef list built by GetBomListGroup.
            helper.SetCollumWdith(0, 15);
            helper.SetCollumWdith(1, 100);
            helper.SetCollumWdith(2, 15);
            helper.SetCollumWdith(3, 15);
            helper.SetCollumWdith(4, 50);
            helper.SetCollumWdith(5, 50);
            helper.SetCollumWdith(6, 10);
            for (int i=0;i<list.Count;i++)
            {
                var ri = list[i];
                // The first column is the 1-based position in the list, written as text, not a
                // value taken from the item.
                helper.SetValue(i + 1, 0, (i + 1).ToString());
                helper.SetValue(i + 1, 1, ri.PartRefStrs.ToString());
                helper.SetValue(i + 1, 2, ri.Value.ToString());
                helper.SetValue(i + 1, 3, ri.PartNumber.ToString());
                helper.SetValue(i + 1, 4, ri.PartName.ToString());
                helper.SetValue(i + 1, 5, ri.PCBFootprint.ToString());
                // Count is the only column passed through SetValue1; every other column goes
                // through SetValue as a string.
                helper.SetValue1(i + 1, 6, ri.Count);
            }
            // The workbook is written to path before the helper is disposed, so the helper is used
            // for this one export only.
            helper.ExportToExcel(path);
            helper.Dispose();
        }
        public void SetSelBomPageData(BomItemPageData data)
        {
            // Compares by reference, so selecting the page that is already selected does nothing,
            // and its Port is not stamped again.
            if (SelBomPageData != data)
            {
                SelBomPageData = data;
                // The page is the design's in front: its plug-in's parts are the ones it takes.
                if (data != null && Global.CurClient != null)
                {
                    // Port is what AddToBomResult and RemoveFromBomResult compare against the port
                    // of the plug-in that sent the parts, so a page only takes parts from the
                    // design that was in front when it was selected.
                    data.Port = Global.CurClient.Port;
                }
            }
        }
        /// <summary>
        /// 增加bom文件
        /// </summary>
        public bool AddBomPageDataList(BomItemPageData data)
        {
            // Keeps page ids unique in the local list. The return value tells the caller whether
            // the page was new: true means added, false means null input or an existing id, which
            // ChangeBomPageInfo10007_Result uses to rename instead.
            if (data == null)
            {
                return false;
            }
            // Match is by BomId only; a page with a known id but a different name is not added and
            // keeps its old name here.
            var bom = bomPageDataList.Find(x => x.BomId == data.BomId);
            if (bom == null)
            {
                bomPageDataList.Add(data);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 重命名bom
        /// </summary>
        public void UpdateItemInBomPageName(long bomId, string BomName)
        {
            // An id that is not in the local list is ignored without any message.
            BomItemPageData data = bomPageDataList.Find(x => x.BomId == bomId);
            if (data != null)
            {
                data.BomName = BomName;
            }
        }
        /// <summary>
        /// 更新Bom文件的listadd
        /// </summary>
        public void UpdateItemInBomPageData(string BomName, List<GenerateBOM_Result_Item> listAddedBom)
        {
            // Finds the page by name, not by id, and takes the first page with that name. With no
            // match an error dialog is shown and nothing is stored, bound or sent.
            BomItemPageData data = bomPageDataList.Find(x => x.BomName == BomName);
            if (data == null)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"], Global.MsgLang["BomNotExist"]);
                md.ShowDialog();
                return;
            }
            // The page now holds the given list object itself, so later merges in AddToBomResult
            // start from it.
            data.BomItemList = listAddedBom;
            // The view is rebound with the new list before the server call, so the screen shows
            // the change even if the 10011 request later fails.
            Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind, data.BomItemList);
            // Saves the whole list to the server as grouped rows through 10011; it needs
            // Global.CurClient to be set, because its Guid names the design.
            Global.GetCtr<BomMgrCtr>().ChangeBomPageDataList10011(Global.CurClient.Guid, data.BomId, data.BomItemList);
        }
        /// <summary>
        /// 删除Bom文件
        /// </summary>
        public void DelItemBomPageData(long bomId, bool isSendCmd)
        {
            // With an unknown id Find returns null, and Remove(null) leaves the list unchanged.
            BomItemPageData data = bomPageDataList.Find(x => x.BomId == bomId);
            bomPageDataList.Remove(data);
            // The flag lets a caller that removes several pages rebind the view once instead of
            // after each removal.
            if (isSendCmd)
            {
                Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind);
            }
        }
        /// <summary>
        /// 删除所有Bom文件
        /// </summary>
        public void DelAllItemBomPageData(bool isSendCmd)
        {
            // Clears only the local page list; nothing is sent to the server.
            bomPageDataList.Clear();
            if (isSendCmd)
            {
                Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind);
            }
        }
        #region 单零件操作Bom文件
        /// <summary>
        /// 单零件操作添加到Bom文件
        /// </summary>
        public void AddToBomResult(List<GenerateBOM_Result_Item> list, int port)
        {
            // A null list stops before the view is told anything, so the AddBomItem command is
            // only sent for real input.
            if (list == null)
            {
                return;
            }
            // The selected BOM page of the sending design takes the parts, each once.
            if (SelBomPageData != null && SelBomPageData.Port == port)
            {
                // Merges by PartRef: existing parts whose reference also appears in the incoming
                // list are dropped, then the incoming parts are appended, so a re-added part
                // replaces its old entry. Example: page R1, R2 plus incoming R2, C1 gives R1, R2
                // (new data), C1. The result is saved through UpdateItemInBomPageData, which also
                // sends it with 10011.
                UpdateItemInBomPageData(SelBomPageData.BomName, SelBomPageData.BomItemList.Where(p => !list.Any(x => x.PartRef == p.PartRef)).Concat(list).ToList());
            }
            // The view is told about the parts even when no page matched the port, so the part
            // table can show them.
            Global.SendViewCmd(ViewCmd.AddBomItem, list);
        }
        /// <summary>
        /// 单零件操作删除Bom项
        /// </summary>
        public void RemoveFromBomResult(List<GenerateBOM_Result_Item> list, int port)
        {
            if (list == null)
            {
                return;
            }
            if (SelBomPageData != null && SelBomPageData.Port == port)
            {
                // Removal matches on PartRef only, ignoring value or footprint. Example: page R1,
                // R2, C1 with R2 removed gives R1, C1, which is then saved and sent like an
                // addition.
                UpdateItemInBomPageData(SelBomPageData.BomName, SelBomPageData.BomItemList.Where(p => !list.Any(x => x.PartRef == p.PartRef)).ToList());
            }
            // As with adding, the view gets the removed parts whether or not a page was updated.
            Global.SendViewCmd(ViewCmd.RemoveBomItem, list);
        }
        #endregion
        #region 获取bom文件主动请求接口
        /// <summary>
        /// 生成Bom列表 成功后会返回所有零件列表
        /// </summary>
        public List<BomMgrItem> GetBomListGroup(List<GenerateBOM_Result_Item> list)
        {
            // A null list gives null, which ChangeBomPageDataList10011, AddBomPart12018 and
            // UpdateBomPart12019 treat as "send nothing"; an empty list gives an empty result.
            if (list == null)
            {
                return null;
            }
            // Groups parts that agree on all four of Value, PartName, PartNumber and PCBFootprint;
            // the anonymous key compares these field by field. For each group the references are
            // gathered again from the full list in their original order. Example: R1 10k, R2 10k,
            // C1 100n with matching name, number and footprint give two rows: "R1,R2" with Count 2
            // and "C1" with Count 1.
            var groupList = list.GroupBy(x => new
            {
                x.Value,
                x.PartName,
                x.PartNumber,
                x.PCBFootprint
            }).Select(group => new
            {
                keys = group.Key,
                Count = group.Count(),
                refs = list.Where(item => item.Value == group.Key.Value && item.PartName == group.Key.PartName && item.PartNumber == group.Key.PartNumber && item.PCBFootprint == group.Key.PCBFootprint).Select(item => item.PartRef).ToArray()
            }).ToList();

            // Rows come out in the order each group first appears in the input list.
            List<BomMgrItem> bomItems = new List<BomMgrItem>();
            for (int i = 0; i < groupList.Count; i++)
            {
                var ri = groupList[i];
                if (ri == null)
                {
                    continue;
                }
                if (ri.keys == null)
                {
                    continue;
                }
                BomMgrItem tmp = new BomMgrItem();
                tmp.Count = ri.Count;
                tmp.PartName = ri.keys.PartName;
                tmp.PartNumber = ri.keys.PartNumber;
                // References are joined with a comma and no space, the same separator the 10010
                // and 12020 readers split on, so a saved row expands back into one part per
                // reference.
                tmp.PartRefStrs = string.Join(",", ri.refs);
                tmp.PCBFootprint = ri.keys.PCBFootprint;
                tmp.Value = ri.keys.Value;
                bomItems.Add(tmp);
            }
           return bomItems;
        }
        /// <summary>
        /// 生成Bom列表 成功后会返回所有零件列表
        /// </summary>
        public void GenerateBOM(FileStatus status)
        {
            // A null status sends nothing and leaves the port-to-file map unchanged.
            if (status == null)
            {
                return;
            }
            // Remembers the file by its plug-in's port, so that GenerateBom_Result tags the parts
            // that port returns with it.
            bomFileName[status.client.Port] = status.FileName;
            // The request carries the project path and the configured property keys that the
            // plug-in uses for part number and part name.
            GenerateBOM eda = new GenerateBOM();
            eda.ProjectPath = status.FileName;
            eda.PartNumberKey = Global.AppCfg.PartNumberKey;
            eda.PartNameKey = Global.AppCfg.PartNameKey;
            // Sent to the client in the status, not to Global.CurClient, so a BOM can be generated
            // for a design that is not in front.
            Global.SendCmdToClient(status.client, EDAClientCmd.GenerateBOM, eda);
        }
        /// <summary>
        /// 生成Bom列表 成功后会返回所有零件列表 回调
        /// </summary>
        public void GenerateBom_Result(GenerateBOM_EndResult result, int port)
        {
            if (result == null)
            {
                return;
            }
            // Drops every earlier result for the file this port was asked for before adding the
            // new ones. Regenerating the same file therefore replaces its parts rather than
            // duplicating them. Results for other files stay untouched.
            string fileName = bomFileName.TryGetValue(port, out string asked) ? asked : string.Empty;
            // When the port has no remembered file, fileName is empty, so the earlier parts
            // removed and the new parts tagged are those with an empty file name.
            BomALLBomList.RemoveAll(x => x.fileName == fileName);
            List<GenerateBOM_Result_Item> tmpList = new List<GenerateBOM_Result_Item>();
            // Parts with a part number (Stick) come first, then parts without one (NotPartNumber),
            // so that order is kept in BomALLBomList.
            tmpList.AddRange(result.Stick);
            tmpList.AddRange(result.NotPartNumber);
            for (int i=0;i< tmpList.Count;i++)
            {
                var ri = tmpList[i];
                // Each part is tagged with the client port and the file name its GenerateBOM call
                // asked for. The port and file filters below rely on these tags.
                ri.port = port;
                ri.fileName = fileName;
                // The result items themselves are tagged and stored; they are not copied into new
                // objects here.
                BomALLBomList.Add(ri);
            }
            // The view is only told to rebind; it reads the parts back through GetALLBomListByPort
            // or GetALLBomListByFileName.
            Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind);
        }
        /// <summary>
        /// 快速编辑列
        /// </summary>
        public void GetPartPropertyList_Result(GetPartPropertyList_EndResult result, int port)
        {
            if (result == null)
            {
                return;
            }
            // The property list is passed to the view unchanged; the port is not used here.
            Global.SendViewCmd(ViewCmd.FieldNameInfo_Init, result);
        }
        /// <summary>
        /// 获取端口下属性 用于TableView显示
        /// 并将Bom文件数据添加到TableView中
        /// </summary>
        public List<GenerateBOM_Result_Item> GetALLBomListByPort()
        {
            // Takes the parts of the current client's port; it needs Global.CurClient to be set.
            // Each part's InBomName is rebuilt from the local pages: cleared, then one name added
            // for each page that holds a part with the same PartRef. Example: R1 on pages A and B
            // gives InBomName A, B.
            var tmpList = BomALLBomList.Where(x => x.port == Global.CurClient.Port).ToList();
            for (int i = 0; i < tmpList.Count; i++)
            {
                var r = tmpList[i];
                // Clearing first keeps names from an earlier call, or from
                // GetALLBomListByFileName, from piling up on the same part.
                r.InBomName.Clear();
                for (int k = 0; k < bomPageDataList.Count(); k++)
                {
                    var r1 = bomPageDataList[k];
                    for (int t = 0; t < r1.BomItemList.Count(); t++)
                    {
                        var item = r1.BomItemList[t];
                        if (r.PartRef == item.PartRef)
                        {
                            r.InBomName.Add(r1.BomName);
                            // Stops scanning the page at its first match, so a page name is added
                            // at most once per part even if the page lists the reference twice.
                            break;
                        }
                    }
                }
            }
            return tmpList;
        }
        /// <summary>
        /// Unlike GetALLBomListByPort, this marks membership from the server BOMs cached for the
        /// current file (12014 and 12020 replies), not from the local pages. The file name must
        /// match Global.CurClient.FileName exactly, including case and slash direction.
        /// </summary>
        public List<GenerateBOM_Result_Item> GetALLBomListByFileName()
        {
            if (Global.CurClient == null)
            {
                return new List<GenerateBOM_Result_Item>();
            }
            List<GenerateBOM_Result_Item> tmpList = BomALLBomList.Where(x => x.fileName == Global.CurClient.FileName).ToList();
            if (tmpList == null)
            {
                tmpList = new List<GenerateBOM_Result_Item>();
            }
            HttpBomFileList info = getBomInfoByStatus(Global.CurClient);
            List<HttpBomListInfoResult> bomList = new List<HttpBomListInfoResult>();
            // With no server record for the design, bomList stays empty, so the parts come back
            // without any names added. With a record but no cached BOM list, the parts are
            // returned at once.
            if (info != null)
            {
                bomList = GetBomList(info.autoid, info.name);
                if (bomList == null)
                {
                    return tmpList;
                }
            }
            List<List<GenerateBOM_Result_Item>> BomGroupList = new List<List<GenerateBOM_Result_Item>>();
            // One entry is kept per BOM, with null for a null BOM, so BomGroupList[k] stays
            // aligned with bomList[k] for the name lookup below.
            for (int i = 0; i < bomList.Count(); i++)
            {
                HttpBomListInfoResult item = bomList[i];
                if (item == null)
                {
                    BomGroupList.Add(null);
                    continue;
                }
                // Reads the parts cached by the 12020 callback under
                // boomid&diagramguid&boomchildid; a BOM never read gives an empty list and so adds
                // no names.
                var tmp = GetBomPartList(item.boomid, info.diagramguid, item.boomchildid);
                BomGroupList.Add(tmp);
            }
            for (int i = 0; i < tmpList.Count; i++)
            {
                var r = tmpList[i];
                if (r == null)
                {
                    continue;
                }
                for (int k = 0; k < BomGroupList.Count; k++)
                {
                    // The index is shared with BomGroupList, which is why the null placeholders
                    // above are needed.
                    var r1 = bomList[k];
                    if (BomGroupList[k] == null)
                    {
                        continue;
                    }
                    var item = BomGroupList[k].Find(x => x.PartRef == r.PartRef);
                    // A name already there (from an earlier call) is not added again.
                    if (item != null && !r.InBomName.Contains(r1.name))
                    {
                        r.InBomName.Add(r1.name);
                    }
                }
            }
            return tmpList;
        }
        public List<GenerateBOM_Result_Item> GetALLBomListByFileName(FileStatus status)
        {
            if (status == null)
            {
                return new List<GenerateBOM_Result_Item>();
            }
            // Compares upper-cased paths with backslashes turned into slashes, so "C:\Proj\a.dsn"
            // and "c:/proj/A.DSN" match. Unlike the overload above, no server data is read and
            // InBomName is left as it is.
            List<GenerateBOM_Result_Item> tmpList = BomALLBomList.Where(x => x.fileName.ToUpper().Replace('\\', '/') == status.FileName.ToUpper().Replace('\\', '/')).ToList();
            if (tmpList == null)
            {
                tmpList = new List<GenerateBOM_Result_Item>();
            }
            return tmpList;
        }
        /// <summary>
        ///  进入单零件Bom态
        /// </summary>
        public void EnterBomViewMode(long fileId, string guid, long bomId)
        {
            // With no current client nothing is sent, since the project path comes from it.
            if (Global.CurClient == null)
            {
                return;
            }
            EnterBomViewMode eda = new EnterBomViewMode();
            // Takes the BOM's parts from the 12020 cache, keyed by file id, guid and BOM id; a BOM
            // that was never read yields an empty list.
            var BomList = GetBomPartList(fileId , guid, bomId);
            if (BomList == null)
            {
                return;
            }
            eda.ProjectPath = Global.CurClient.FileName;
            // Only the part references are sent; the plug-in gets the names, not values or
            // footprints.
            eda.Stick = BomList.Select(x => x.PartRef).ToList();
            // This overload of SendCmdToClient takes no client, unlike the one used by
            // GenerateBOM.
            Global.SendCmdToClient(EDAClientCmd.EnterBomViewMode, eda);
        }
        /// <summary>
        ///  进入多零件Bom态
        /// </summary>
        public void EnterBomViewMode(string fileName,List<GenerateBOM_Result_Item> partList)
        {
            // Unlike the overload above, the project path comes from the caller and the parts are
            // passed in, so no cache is read and no current client is needed.
            if (partList == null)
            {
                return;
            }
            EnterBomViewMode eda = new EnterBomViewMode();
            eda.ProjectPath = fileName;
            eda.Stick = partList.Select(x=>x.PartRef).ToList();
            Global.SendCmdToClient(EDAClientCmd.EnterBomViewMode, eda);
        }
        /// <summary>
        ///  退出单零件Bom态
        /// </summary>
        public void ExitBomViewMode()
        {
            // With no current client nothing is sent.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (Global.CurClient != null)
            {
                dic.Add("ProjectPath", Global.CurClient.FileName);
                Global.SendCmdToClient(EDAClientCmd.ExitBomViewMode, dic);
            }
        }
        /// <summary>
        ///  退出单零件Bom态
        /// </summary>
        public void ExitBomViewModeByName(string FileName)
        {
            // The file name is both the ProjectPath in the payload and what
            // SendCmdToClientByFileName uses to choose the client, so a design that is not in
            // front can leave BOM view mode.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ProjectPath", FileName);
            Global.SendCmdToClientByFileName(FileName, EDAClientCmd.ExitBomViewMode, dic);
        }
        #endregion
        #region 获取Bom文件列表接口
        /// <summary>
        /// 10008 获取bom列表
        /// </summary>
        public bool GetBomPageList10008()
        {
            // With no current client the request is not sent and false is returned; otherwise the
            // current design's Guid is used.
            if (Global.CurClient == null)
            {
                return false;
            }
            return GetBomPageList10008(Global.CurClient.Guid);
        }
        /// <summary>
        /// 10008 获取bom列表
        /// </summary>
        public bool GetBomPageList10008(string Guid)
        {
            // Returns false without sending when the user is not logged in; otherwise returns what
            // SendHttpClient returns.
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Asks for page 1 with page size 10; the callback does not request further pages.
            var sendData = new
            {
                diagramguid = Guid,
                pagesize = 10,
                pageindex = 1,
            };

            return Global.SendHttpClient(HttpBaseCmd.GetBomPageList10008, sendData);
        }
        /// <summary>
        /// 10008 回调
        /// </summary>
        public void GetBomPageList10008_Result(BomPageListInfo info)
        {
            if (info == null)
            {
                return;
            }
            // Adds one local page per server page; ids already known are skipped by
            // AddBomPageDataList, and local pages missing from the reply are kept.
            foreach (BomPageInfo page in info.list)
            {
                AddBomPageDataList(new BomItemPageData { BomId = page.autoid, BomName = page.name });
            }
            Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind);
        }
        /// <summary>
        /// 10007 更新Bom
        /// </summary>
        public bool UpdateBomPageInfo10007(Int64 autoid, string bomName)
        {
            // Shared by add and rename: AddBomPageInfo10007 calls it with autoid 0. The design
            // Guid is taken from Global.CurClient, so it needs a current client.
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                diagramguid = Global.CurClient.Guid,
                autoid = autoid,
                name = bomName,
            };
            return Global.SendHttpClient(HttpBaseCmd.ChangeBomPageInfo10007, sendData);
        }
        /// <summary>
        /// 10007 添加Bom
        /// </summary>
        public void AddBomPageInfo10007(string bomName)
        {
            UpdateBomPageInfo10007(0, bomName);
        }
        /// <summary>
        /// 10007 回调
        /// </summary>
        public void ChangeBomPageInfo10007_Result(AddBomPageInfo info, int resultCode)
        {
            // A non-zero code shows a dialog whose text is looked up in MsgLang by the code's
            // number as a string, and nothing local changes.
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 10007", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (info == null)
            {
                return;
            }
            // A new page is added to the local list; a known one is renamed.
            if (!AddBomPageDataList(new BomItemPageData { BomId = info.autoid, BomName = info.name }))
            {
                UpdateItemInBomPageName(info.autoid, info.name);
            }
            Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind);
        }
        /// <summary>
        /// 10009 删除
        /// </summary>
        public bool DelBomPage10009(long id)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // The design Guid is taken from Global.CurClient, so it needs a current client.
            var sendData = new
            {
                diagramguid = Global.CurClient.Guid,
                autoid = id,
            };
            return Global.SendHttpClient(HttpBaseCmd.DelBomPage10009, sendData);
        }
        /// <summary>
        /// 10009 删除回调
        /// </summary>
        public void DelBomPage10009_Result(BomPageInfo info, int resultCode)
        {
            // Even a successful delete changes nothing locally when the reply carries no page,
            // since the id comes from the reply, not from the request.
            if (info == null)
            {
                return;
            }
            if (resultCode == 0)//删除成功
            {
                DelItemBomPageData(info.autoid, true);
            }
        }
        #endregion
        #region 获取Bom文件内容接口
        /// <summary>
        /// 10010 获取Bom文件内容
        /// </summary>
        public bool GetBomPageDataList10010(Int64 autoid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Stored before sending so the callback can tell whether the reply is for the selected
            // page. With overlapping requests the latest id wins.
            readBomPageId = autoid;
            var sendData = new
            {
                autoid = autoid,
            };
            return Global.SendHttpClient(HttpBaseCmd.GetBomPageDataList10010, sendData);
        }
        /// <summary>
        /// 10010回调
        /// </summary>
        public void GetBomPageDataList10010_Result(HttpBomDataListInfo dic, int resultCode, string keyId)
        {

            // Non-zero codes and null bodies are dropped without a message; keyId is not read.
            if (dic == null)
            {
                return;
            }
            if (resultCode == 0)//成功获取
            {
                List<GenerateBOM_Result_Item> list = new List<GenerateBOM_Result_Item>();
                for (int i = 0; i < dic.list.Count; i++)
                {
                    var item = dic.list[i];
                    if (item == null)
                    {
                        continue;
                    }
                    if (item.partreference == null)
                    {
                        continue;
                    }
                    // Each server row holds a comma-joined reference list, which is split into one
                    // part per reference. Example: "R1,R2" with quantity 2 gives two parts that
                    // share name, value, number and footprint, each with PinNumber "2".
                    string[] array = item.partreference.Split(',');
                    for (int k = 0; k < array.Count(); k++)
                    {
                        GenerateBOM_Result_Item tmpItem = new GenerateBOM_Result_Item();
                        tmpItem.PartName = item.devicedesc;
                        tmpItem.Value = item.devicevalue;
                        tmpItem.PartNumber = item.partnumber;
                        tmpItem.PartRef = array[k];
                        tmpItem.PCBFootprint = item.pcbfootprint;
                        tmpItem.PinNumber = item.quantity.ToString();
                        list.Add(tmpItem);
                    }
                }
                // The selected page keeps what was read, so parts added or removed go to that.
                if (SelBomPageData != null && SelBomPageData.BomId == readBomPageId)
                {
                    SelBomPageData.BomItemList = list;
                }
                // The view is rebound with the parsed list whether or not it was stored on the
                // selected page.
                Global.SendViewCmd(ViewCmd.GenerateBom_List_Bind, list);
            }
        }
        /// <summary>
        /// The BOM page last read with 10010.
        /// </summary>
        private Int64 readBomPageId = -1;
        #endregion
        #region 修改bom文件列表数据
        /// <summary>
        /// 10011 更改Bom列表数据
        /// </summary>
        public void ChangeBomPageDataList10011(string guid, Int64 autoid, List<GenerateBOM_Result_Item> listBomData)
        {
            // Sends the full list of the page identified by guid and autoid, replacing rather than
            // adding, as grouped rows. A null list sends nothing.
            if (listBomData == null)
            {
                return;
            }
            var sendData = new ChangeBomPageData();
            List<HttpBomPageInfo> tmpList = new List<HttpBomPageInfo>();
            // Groups the parts into one row per distinct value, name, number and footprint.
            // Example: R1 and R2 both 10k with the same name, number and footprint become one row
            // with partreference "R1,R2" and quantity 2.
            var bomItems = Global.GetCtr<BomMgrCtr>().GetBomListGroup(listBomData);
            if (bomItems == null)
            {
                return;
            }
            for (int i = 0; i < bomItems.Count; i++)
            {
                var ri = bomItems[i];
                if (ri == null)
                {
                    continue;
                }
                var item = new HttpBomPageInfo();
                item.devicedesc = ri.PartName;
                item.devicevalue = ri.Value;
                item.partnumber = ri.PartNumber;
                item.partreference = ri.PartRefStrs.ToString();
                item.pcbfootprint = ri.PCBFootprint;
                item.quantity = ri.Count;
                tmpList.Add(item);
            }
            sendData.userboommodel = new UserBomModel();
            sendData.userboommodel.autoid = autoid;
            sendData.userboommodel.diagramguid = guid;
            sendData.reladevicelist = tmpList;
            // The payload object is serialized to a JSON string and sent as the single dataentity
            // field, not as nested fields.
            var sendData2 = new
            {
                dataentity = JsonHelper.ToJSON(sendData)
            };
            // The page id is passed as the request's keyId, which the callback receives but does
            // not read.
            Global.SendHttpClient(HttpBaseCmd.ChangeBomPageDataList10011, sendData2, 1, autoid.ToString());
        }

        /// <summary>
        /// 10011 更改Bom列表数据回调
        /// </summary>
        public void ChangeBomPageDataList10011_Result(Dictionary<string, string> dic, int resultCode, string keyId)
        {
            // Only success reaches the view; a failed save shows no message.
            if (resultCode == 0)//成功获取
            {
                Global.SendViewCmd(ViewCmd.ChangeBomPageDataList10011_Result, resultCode);
            }
        }
        #endregion
        #region 顶点设计接口
        public void ModifyBomRemarkInfo12002_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            // Each failure path shows a dialog and returns, so the file list is refreshed only
            // after a successful change.
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12002", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"], Global.MsgLang["NetworkError"]);
                md.ShowDialog();
                return;
            }
            if (!dic.success)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"], Global.MsgLang["NetworkError"]);
                md.ShowDialog();
                return;
            }
            //修改备注信息成功
            GetUserBomList12004(1);
        }

        /// <summary>
        /// 12004 获取Bom列表
        /// </summary>
        public bool GetUserBomList12004(int index)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // pageIndex is shared with the callback, which increments it to ask for the next page.
            pageIndex = index;
            // Only page 1 clears the accumulated list, so later pages add to it until the server
            // says there is no next page.
            if (pageIndex == 1)
            {
                HttpBomFileList.Clear();
            }
            var sendData = new
            {
                pageindex = pageIndex,
                pagesize = 20
            };
            // Pages hold up to 20 files. Example: 45 files arrive as pages 1, 2 and 3 with 20, 20
            // and 5 entries, and the list is written once, after page 3.
            return Global.SendHttpClient(HttpBomCmd.GetUserBomList12004, sendData, 1);
        }
        /// <summary>
        /// 12004回调
        /// </summary>
        public void GetUserBomList12004_Result(HttpBomFileListInfoResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12004", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            // A reply without a body is a page with no files.
            for (int i = 0; dic != null && i < dic.list.Count; i++)
            {
                HttpBomFileList item = dic.list[i];
                if (item == null)
                {
                    continue;
                }
                HttpBomFileList.Add(item);
            }
            // pagenext from the server drives the chain: each reply asks for the next page until
            // one says there is none, and only then is the whole list stored.
            if (dic != null && dic.pagenext)
            {
                pageIndex++;
                GetUserBomList12004(pageIndex);
            }
            else
            {
                // The complete list is stored under "DsnFile", the key GetBomFileList reads; the
                // view is told only when Global.initFlag is 0, so other states just fill the
                // cache.
                UpdateFileList(HttpBomFileList);
                if (Global.initFlag == 0)
                {
                    Global.SendViewCmd(ViewCmd.GetUserBomList12004_Result, HttpBomFileList);
                }
            }
        }
        #endregion
        #region 顶层设计

        /// <summary>
        /// 12005 获取Bom成员信息列表
        /// </summary>
        public bool GetBomMemberInfo12005(Int64 id, string guid, int needToRefreshUI)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // These values are stored on the controller; the 12005 callback reads its own from the
            // keyId, so an overlapping 12011 or BOM request cannot change them.
            curFileId = id;
            curGuid = guid;
            freshFlag = needToRefreshUI;
            var sendData = new
            {
                id = id,
                guid = guid
            };
            // The keyId is "id&guid&mode", for example "42&abc&2", which the callback splits to
            // know which design and refresh mode it answers.
            return Global.SendHttpClient(HttpBomCmd.GetBomMemberInfo12005, sendData, 1, id + "&" + guid + "&" + needToRefreshUI);
        }
        /// <summary>
        /// 12005回调
        /// </summary>
        public void GetBomMemberInfo12005_Result(HttpPcbMemberListInfoResult dic, int resultCode, string keyId)
        {
            // A non-zero code shows a dialog and writes nothing; a reply with no list is dropped
            // silently.
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12005", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null || dic.list == null)
            {
                return;
            }
            // The file, guid and refresh mode of the request this reply answers, from its keyId.
            string[] asked = keyId.Split('&');
            // Relies on the keyId format built by GetBomMemberInfo12005: part 0 is the file id,
            // part 1 the guid, part 2 the refresh mode.
            int fresh = int.Parse(asked[2]);
            LocalDingMemberListInfoResult info = new LocalDingMemberListInfoResult();
            info.pcbid = long.Parse(asked[0]);
            info.pcbGuid = asked[1];
            // Clearing first means the stored list holds exactly the non-null members of this
            // reply.
            info.list.Clear();
            for (int i = 0; i < dic.list.Count; i++)
            {
                HttpDingMemberInfoResult item = dic.list[i];
                if (item == null)
                {
                    continue;
                }
                info.list.Add(item);
            }
            // Mode 2 notifies the view only if the members differ from the cache, mode 1 always
            // notifies, and any other mode only updates the cache.
            if (fresh == 2)//刷新界面
            {
                var localInfo = GetDsnMemberFileList(info.pcbGuid);
                // No cached members, or a different count, means a change: the reply is stored and
                // the view told at once.
                if (localInfo == null || localInfo.list.Count != info.list.Count)
                {
                    Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo(info.pcbid.ToString() + "&" + info.pcbGuid, info);
                    Global.SendViewCmd(ViewCmd.ChangeGroupMemberInfo, info);
                    return;
                }
                int i;
                // Walks the cached members, finding each by userid in the reply and comparing
                // nickname, face icon and both owner flags; the first missing or differing member
                // stops the loop. With equal counts, reaching the end means every cached member
                // matched.
                for (i = 0; i < localInfo.list.Count; i++)
                {
                    var it = info.list.Find(r => r.userid == localInfo.list[i].userid);
                    if (it != null)
                    {
                        if (it.nickname == localInfo.list[i].nickname && it.faceicon == localInfo.list[i].faceicon && it.isgroupowners == localInfo.list[i].isgroupowners && it.isuploadowners == localInfo.list[i].isuploadowners)
                        {
                            continue;
                        }
                    }
                    break;
                }
                // The reply is written even when nothing changed, under pcbid&pcbGuid, the same
                // key GetDsnMemberFileList reads through autoid&diagramguid.
                Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo(info.pcbid.ToString() + "&" + info.pcbGuid, info);
                // i below the count means the loop stopped at a mismatch. Example: three cached
                // members with the second renamed stops at i = 1, so the view is refreshed.
                if (i != localInfo.list.Count)//需要刷新
                {
                    Global.SendViewCmd(ViewCmd.ChangeGroupMemberInfo, info);
                }
            }
            else
            {
                Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo(info.pcbid.ToString() + "&" + info.pcbGuid, info);
                if (fresh == 1)//刷新界面
                {
                    Global.SendViewCmd(ViewCmd.ChangeGroupMemberInfo, info);
                }
            }
        }

        /// <summary>
        /// 12006 删除Bom成员
        /// </summary>
        public bool DeleteMemberInfo12006(Int64 id, string guid, List<string> idList)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                id = id,
                guid = guid,
                idlist = idList
            };
            return Global.SendHttpClient(HttpBomCmd.DeleteMemberInfo12006, sendData, 1);
        }
        /// <summary>
        /// 12006回调
        /// </summary>
        public void DeleteMemberInfo12006_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            // This specific code is handled as success and forwarded to the view as 0.
            if (resultCode == 11006001)
            {
                resultCode = 0;
            }
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12006", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            // A successful reply with no body is forwarded as a success result, so the view always
            // gets an object.
            if (dic == null)
            {
                dic = new HttpPcbDingResult();
                dic.success = true;
            }
            Global.SendViewCmd(ViewCmd.DeleteGroupMember12006_Result, dic, resultCode);
        }

        /// <summary>
        /// 12007 添加顶层设计成员
        /// </summary>
        public bool AddMemberInfo12007(Int64 id, string guid, List<string> idList)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                id = id,
                guid = guid,
                idlist = idList
            };
            return Global.SendHttpClient(HttpBomCmd.AddMemberInfo12007, sendData, 1);
        }
        /// <summary>
        /// 12007回调
        /// </summary>
        public void AddMemberInfo12007_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            // This specific code is handled as success and forwarded to the view as 0.
            if (resultCode == 11007003)
            {
                resultCode = 0;
            }
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12007", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            // As in 12006, a bodiless success is forwarded as a success result.
            if (dic == null)
            {
                dic = new HttpPcbDingResult();
                dic.success = true;
            }
            Global.SendViewCmd(ViewCmd.AddMemberInfo12007_Result, dic, resultCode);
        }

        /// <summary>
        /// 12008 修改更新权限
        /// </summary>
        public bool ChangeUpdatePermission12008(Int64 id, string guid, Int64 userId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                id = id,
                guid = guid,
                targetuserid = userId
            };
            // The change is keyed by file id and guid plus the target user's id; the 12009 request
            // sends the same three fields.
            return Global.SendHttpClient(HttpBomCmd.ChangeUpdatePermission12008, sendData, 1);
        }
        /// <summary>
        /// 12008回调
        /// </summary>
        public void ChangeUpdatePermission12008_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12008", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // Grant and revoke (12009) send the same view command, so the view handles both alike.
            Global.SendViewCmd(ViewCmd.Message_PermissionChange, dic, resultCode);
        }
        /// <summary>
        /// 12009 收回更新权限
        /// </summary>
        public bool RegainUpdatePermission12009(Int64 id, string guid, Int64 userId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                id = id,
                guid = guid,
                targetuserid = userId
            };
            // Same fields as 12008; only the command differs.
            return Global.SendHttpClient(HttpBomCmd.RegainUpdatePermission12009, sendData, 1);
        }
        /// <summary>
        /// 12009回调
        /// </summary>
        public void RegainUpdatePermission12009_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12009", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // Same view command as the 12008 callback.
            Global.SendViewCmd(ViewCmd.Message_PermissionChange, dic, resultCode);
        }

        /// <summary>
        /// 12010 验证用户权限获取PCB文件SVG文件路径
        /// </summary>
        public bool CheckIsPermissionAndGetToken12010(Int64 id, string guid, string fileExt)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                id = id,
                guid = guid,
                fileext = fileExt
            };
            // fileext is sent as given; the view gets the server's reply through the callback
            // without any local caching.
            return Global.SendHttpClient(HttpBomCmd.CheckIsPermissionAndGetToken12010, sendData, 1);
        }
        /// <summary>
        /// 12010回调
        /// </summary>
        public void CheckIsPermissionAndGetToken12010_Result(HttpFileCheckAndGetTokenResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12010", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            Global.SendViewCmd(ViewCmd.CheckIsPermissionAndGetToken12010_Result, dic, resultCode);
        }

        /// <summary>
        /// 12011 获取文件最新版本信息
        /// </summary>
        public bool GetNewestVersionFileInfo12011(Int64 id, string guid, int fresh)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Stores the context the callback uses for its cache key and refresh mode; a 12005,
            // 12012, 12015 or BOM-part request sent before the reply arrives overwrites these same
            // fields.
            curGuid = guid;
            curFileId = id;
            freshFlag = fresh;
            var sendData = new
            {
                id = id,
                guid = guid
            };
            return Global.SendHttpClient(HttpBomCmd.GetNewestVersionFileInfo12011, sendData, 1);
        }
        /// <summary>
        /// 12011回调
        /// </summary>
        public void GetNewestVersionFileInfo12011_Result(HttpNewestDsnFileInfoResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12011", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // Stored under "Version&id&guid", the key GetFileNewestVersion reads; for example
            // "Version&42&abc".
            Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo("Version&" + curFileId.ToString() + "&" + curGuid, dic);
            // Mode 1 and mode 2 send different view commands, and mode 0, used after an upload,
            // only refreshes the cache.
            if (freshFlag == 1)//刷新界面
            {
                Global.SendViewCmd(ViewCmd.GetNewestVersionFileInfo12011_Result, dic);
            }
            else if (freshFlag == 2)//刷新界面
            {
                Global.SendViewCmd(ViewCmd.GetNewestVersionFileInfo12011_2, dic);
            }
        }

        /// <summary>
        /// 12012 上传PCB文件信息
        /// </summary>
        public bool UploadFileInfo12012(Int64 id, string guid, string Url, string fileMd5, string key, Int64 fileSize, string svgUrl, List<HttpSvgInfo> svg)
        {
            // A null SVG list returns false before the login check, so nothing is sent in either
            // case.
            if (svg == null)
            {
                return false;
            }
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Stored so the callback can ask for the newest version of the file that was just
            // uploaded.
            curFileId = id;
            curGuid = guid;
            var sendData = new
            {
                id = id,
                guid = guid,
                objurl = Url,
                md5 = fileMd5,
                key = key,
                filesize = fileSize,
                svgurl = svgUrl,
                svgdata = svg
            };
            return Global.SendHttpClient(HttpBomCmd.UploadFileInfo12012, sendData, 1);
        }
        /// <summary>
        /// 12012回调
        /// </summary>
        public void UploadFileInfo12012_Result(HttpUploadFileVersionInfo dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12012", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // Refreshes the cached newest-version record with mode 0, so the view is not notified
            // from here.
            GetNewestVersionFileInfo12011(curFileId, curGuid, 0);
        }

        /// <summary>
        /// 12013 成员退出成员组
        /// </summary>
        public bool MemberExitProject12013(Int64 id, string guid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var sendData = new
            {
                id = id,
                guid = guid
            };
            return Global.SendHttpClient(HttpBomCmd.MemberExitProject12013, sendData, 1);
        }
        /// <summary>
        /// 12013回调
        /// </summary>
        public void MemberExitProject12013_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            // On failure a dialog is shown and the file list is left as it was.
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12013", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            // The design left is no longer among the user's.
            GetUserBomList12004(1);
        }

        #endregion
        #region Bom接口
        /// <summary>
        /// 12014 获取Bom信息
        /// </summary>
        public bool GetBomList12014(Int64 id, string fileName)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // The id and file name form the cache key the callback writes, so a later request that
            // sets these fields before the reply changes where it is stored.
            curFileId = id;
            curFileName = fileName;
            var sendData = new
            {
                id = id
            };
            return Global.SendHttpClient(HttpBomCmd.GetBomList12014, sendData, 1);
        }
        /// <summary>
        /// 12014回调
        /// </summary>
        public void GetBomList12014_Result(HttpBomListResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12014", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            // Stored under "id&fileName", the key GetBomList reads; for example "42&board.dsn"
            // when fileName is the bare file name that getBomInfoByStatus matches. The reply is
            // written without a null check.
            Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo(curFileId.ToString() + "&" + curFileName, dic);
            // As with 12004, the view is only notified when Global.initFlag is 0.
            if (Global.initFlag == 0)
            {
                Global.SendViewCmd(ViewCmd.GetBomList12014_Result, dic);
            }
        }

        /// <summary>
        /// 12015 添加Bom
        /// </summary>
        public bool AddBomBaseInfo12015(Int64 id, string guid, string bomName, string fileName)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // The id and file name are kept so the callback can reload this file's BOM list with
            // 12014.
            curGuid = guid;
            curFileId = id;
            curFileName = fileName;
            var sendData = new
            {
                id = id,
                guid = guid,
                bomname = bomName
            };
            return Global.SendHttpClient(HttpBomCmd.AddBomBaseInfo12015, sendData, 1);
        }
        /// <summary>
        /// 12015回调
        /// </summary>
        public void AddBomBaseInfo12015_Result(HttpAddBomInfoResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12015", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // The BOM list is requested again first, then the view gets the add reply; the
            // refreshed list arrives later through the 12014 callback.
            GetBomList12014(curFileId, curFileName);
            Global.SendViewCmd(ViewCmd.AddBomBaseInfo12015_Result, dic);
        }

        /// <summary>
        /// 12016 修改BOM名称
        /// </summary>
        public bool ModifyBomName12016(Int64 id, string guid, Int64 childId, string bomName, string fileName)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Kept for the 12014 reload done by the callback.
            curFileName = fileName;
            curFileId = id;
            curGuid = guid;
            var sendData = new
            {
                id = id,
                guid = guid,
                bomname = bomName,
                childid = childId
            };
            return Global.SendHttpClient(HttpBomCmd.ModifyBomName12016, sendData, 1);
        }
        /// <summary>
        /// 12016回调
        /// </summary>
        public void ModifyBomName12016_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12016", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // A rename is shown by reloading the whole BOM list, not by patching the cache.
            GetBomList12014(curFileId, curFileName);
        }
        /// <summary>
        /// 12017 删除Bom
        /// </summary>
        public bool DeleteBom12017(Int64 id, string guid, Int64 childId, string fileName)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Only id and file name are stored; curGuid is left from an earlier request, since the
            // 12014 reload does not use it.
            curFileId = id;
            curFileName = fileName;
            var sendData = new
            {
                id = id,
                guid = guid,
                childid = childId
            };
            return Global.SendHttpClient(HttpBomCmd.DeleteBom12017, sendData, 1);
        }
        /// <summary>
        /// 12017回调
        /// </summary>
        public void DeleteBom12017_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12017", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // As with rename, the BOM list is reloaded through 12014 after a delete.
            GetBomList12014(curFileId, curFileName);
        }

        /// <summary>
        /// 12018 添加Bom零件
        /// </summary>
        public bool AddBomPart12018(Int64 id, string guid, Int64 childId, List<GenerateBOM_Result_Item> list)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            HttpBomPartList bomPartInfo = new HttpBomPartList();
            // Parts are grouped into one row per distinct value, name, number and footprint, as
            // for 10011. A null list returns false without sending.
            var bomItems = Global.GetCtr<BomMgrCtr>().GetBomListGroup(list);
            if (bomItems == null)
            {
                return false;
            }
            for (int i = 0; i < bomItems.Count(); i++)
            {
                var ri = bomItems[i];
                if (ri == null)
                {
                    continue;
                }
                HttpBomPageInfo item = new HttpBomPageInfo();
                item.devicedesc = ri.PartName;
                item.devicevalue = ri.Value;
                item.partnumber = ri.PartNumber;
                item.partreference = ri.PartRefStrs.ToString();
                item.pcbfootprint = ri.PCBFootprint;
                item.quantity = ri.Count;
                bomPartInfo.reladevicelist.Add(item);
            }
            // The context is stored only once the payload is built, and it is what the callback
            // uses to re-read this BOM's parts.
            curGuid = guid;
            curBoomId = childId;
            curFileId = id;
            // The grouped rows are serialized to a JSON string and sent as dataentity together
            // with the file id, guid and BOM id.
            var sendData = new
            {
                id = id,
                guid = guid,
                childid = childId,
                dataentity = JsonHelper.ToJSON(bomPartInfo)
            };
            return Global.SendHttpClient(HttpBomCmd.AddBomPart12018, sendData, 1);
        }
        /// <summary>
        /// 12018回调
        /// </summary>
        public void AddBomPart12018_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12018", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // Re-reads the BOM's parts with 12020, which refreshes the cache and the view.
            GetBomPartInfo12020(curFileId, curGuid, curBoomId);
        }

        /// <summary>
        /// 12019 修改Bom零件
        /// </summary>
        public bool UpdateBomPart12019(Int64 id, string guid, Int64 childId, List<GenerateBOM_Result_Item> list)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            HttpBomPartList bomPartInfo = new HttpBomPartList();
            // Same grouping and payload as AddBomPart12018; only the command sent differs.
            var bomItems = Global.GetCtr<BomMgrCtr>().GetBomListGroup(list);
            if (bomItems == null)
            {
                return false;
            }
            for (int i = 0; i < bomItems.Count(); i++)
            {
                var ri = bomItems[i];
                if (ri == null)
                {
                    continue;
                }
                HttpBomPageInfo item = new HttpBomPageInfo();
                item.devicedesc = ri.PartName;
                item.devicevalue = ri.Value;
                item.partnumber = ri.PartNumber;
                item.partreference = ri.PartRefStrs.ToString();
                item.pcbfootprint = ri.PCBFootprint;
                item.quantity = ri.Count;
                bomPartInfo.reladevicelist.Add(item);
            }
            curGuid = guid;
            curBoomId = childId;
            curFileId = id;
            var sendData = new
            {
                id = id,
                guid = guid,
                childid = childId,
                dataentity = JsonHelper.ToJSON(bomPartInfo)
            };
            return Global.SendHttpClient(HttpBomCmd.UpdateBomPart12019, sendData, 1);
        }
        /// <summary>
        /// 12019回调
        /// </summary>
        public void UpdateBomPart12019_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12019", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            if (dic == null)
            {
                return;
            }
            // As after an add, the parts are read again with 12020 so the cache matches the
            // server.
            GetBomPartInfo12020(curFileId, curGuid, curBoomId);
        }

        /// <summary>
        /// 12020 获取Bom零件信息
        /// </summary>
        public bool GetBomPartInfo12020(Int64 id, string guid, Int64 childId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // These fields form the callback's cache key, so overlapping 12018, 12019 or 12020
            // requests leave the reply stored under the latest context.
            curFileId = id;
            curGuid = guid;
            curBoomId = childId;
            var sendData = new
            {
                id = id,
                guid = guid,
                childid = childId
            };
            return Global.SendHttpClient(HttpBomCmd.GetBomPartInfo12020, sendData, 1);
        }
        /// <summary>
        /// 12020回调
        /// </summary>
        public void GetBomPartInfo12020_Result(HttpBomPartListInfoResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                View.MessageBoxDialog md = new View.MessageBoxDialog(View.MessageBoxType.Error_Mesage);
                md.ShowMessage(Global.MsgLang["Error"] + " 12020", Global.MsgLang[resultCode.ToString()]);
                md.ShowDialog();
                return;
            }
            // Stored under "id&guid&childId", the key GetBomPartInfo reads; for example
            // "42&abc&7". The reply is written without a null check.
            Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo(curFileId.ToString() + "&" + curGuid + "&" + curBoomId.ToString(), dic);
            Global.SendViewCmd(ViewCmd.GetBomPartInfo12020_Result, dic);
        }
        #endregion
        /// <summary>
        /// 更新缓存中的文件列表数据
        /// </summary>
        public void UpdateFileList(List<HttpBomFileList> FileList)
        {
            if (FileList == null)
            {
                return;
            }
            // Written under "DsnFile", the key GetBomFileList reads back.
            Global.GetCtr<FileCtr>().SqlWriteDsnFileInfo("DsnFile", FileList);
        }
        /// <summary>
        /// 从缓存中获取文件列表
        /// </summary>
        public List<HttpBomFileList> GetBomFileList()
        {
            string data = string.Empty;
            List<HttpBomFileList> list = new List<HttpBomFileList>();
            data = Global.GetCtr<FileCtr>().SqlReadDsnFileInfo("DsnFile");
            // A missing or empty entry gives an empty list, so callers can call Find on it
            // directly.
            if (data == null || data.Length <= 0)
            {
                list = new List<HttpBomFileList>();
                return list;
            }
            // Otherwise the cached JSON is parsed as it stands.
            list = JsonHelper.FromJSON<List<HttpBomFileList>>(data);
            return list;
        }

        /// <summary>
        /// 根据配置获取文件列表
        /// </summary>
        public HttpBomFileList getBomInfoByConfig(FileStatus config)
        {
            // Unlike getBomInfoByStatus, this returns null while the user is not logged in, even
            // if a file list is cached.
            if (!Global.UserData.isLogin)
            {
                return null;
            }
            if (config == null)
            {
                return null;
            }
            var filelist = GetBomFileList();
            if (filelist == null)
            {
                return null;
            }
            // Matches on the design Guid and the bare file name; for example a config with
            // "C:\work\board.dsn" matches a server entry named "board.dsn". The first match is
            // returned.
            var list = filelist.Find(r => r.diagramguid == config.Guid && r.name == Path.GetFileName(config.FileName));
            if (list == null)
            {
                return null;
            }
            return list;
        }
        /// <summary>
        /// 根据状态获取列表
        /// </summary>
        public HttpBomFileList getBomInfoByStatus(FileStatus status)
        {
            if (status == null)
            {
                return null;
            }
            // Same match as getBomInfoByConfig but with no login check and no null check on the
            // cached list.
            var list = GetBomFileList().Find(r => r.diagramguid == status.Guid && r.name == Path.GetFileName(status.FileName));
            if (list == null)
            {
                return null;
            }
            return list;
        }
        /// <summary>
        /// 根据id获取该文件列表
        /// </summary>
        public List<HttpBomListInfoResult> GetBomList(Int64 id, string fileName)
        {
            // Reads the 12014 reply cached under "id&fileName"; nothing cached returns null, which
            // callers treat as "no BOMs known".
            string data = Global.GetCtr<FileCtr>().SqlReadDsnFileInfo(id.ToString() + "&" + fileName);
            if (data == null || data.Length <= 0)
            {
                return null;
            }
            var listInfo = JsonHelper.FromJSON<HttpBomListResult>(data);
            if (listInfo == null)
            {
                // A parse that yields null is replaced by a new result object, whose list is
                // returned.
                listInfo = new HttpBomListResult();
            }
            return listInfo.list;
        }

        /// <summary>
        /// 从缓存获取Bom信息
        /// </summary>
        public List<HttpBomPartInfoResult> GetBomPartInfo(Int64 bomId, string guid, Int64 childBomId)
        {
            HttpBomPartListInfoResult listInfo = new HttpBomPartListInfoResult();
            // Reads the 12020 reply cached under "id&guid&childId"; only a null entry counts as
            // missing here, and a parse that yields null also returns null.
            string data = Global.GetCtr<FileCtr>().SqlReadDsnFileInfo(bomId.ToString() + "&" + guid + "&" + childBomId.ToString());
            if (data == null)
            {
                return null;
            }
            listInfo = JsonHelper.FromJSON<HttpBomPartListInfoResult>(data);
            if (listInfo == null)
            {
                return null;
            }
            return listInfo.list;
        }

        /// <summary>
        /// 获取指定bom文件的零件列表
        /// </summary>
        public List<GenerateBOM_Result_Item> GetBomPartList(Int64 fileId, string Guid, Int64 childId)
        {
            // Returns an empty list, not null, when nothing is cached, so callers can always
            // iterate the result.
            List<GenerateBOM_Result_Item> listInfo = new List<GenerateBOM_Result_Item>();
            var list = GetBomPartInfo(fileId, Guid, childId);
            if (list == null)
            {
                return listInfo;
            }
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                // Splits each row's comma-joined references into one part each. Example:
                // "C1,C2,C3" with quantity 3 gives three parts that share name, value, number and
                // footprint, each with PinNumber "3".
                string[] array = item.partreference.Split(',');
                for (int k = 0; k < array.Count(); k++)
                {
                    GenerateBOM_Result_Item tmpItem = new GenerateBOM_Result_Item();
                    tmpItem.PartName = item.devicedesc;
                    tmpItem.Value = item.devicevalue;
                    tmpItem.PartNumber = item.partnumber;
                    tmpItem.PartRef = array[k];
                    tmpItem.PCBFootprint = item.pcbfootprint;
                    tmpItem.PinNumber = item.quantity.ToString();
                    listInfo.Add(tmpItem);
                }
            }
            return listInfo;
        }
        /// <summary>
        /// 顶层设计成员列表
        /// </summary>
        private Int64 curFileId = 0;
        /// <summary>
        /// 顶层设计成员列表
        /// </summary>
        private string curGuid = string.Empty;
        /// <summary>
        /// 请求Bom零件时标记
        /// </summary>
        private Int64 curBoomId = 0;

        /// <summary>
        /// 获取顶层设计成员列表
        /// </summary>
        public LocalDingMemberListInfoResult GetDsnMemberFileList(string guid)
        {
            // Finds the design by Guid in the cached file list, then reads its member list under
            // "autoid&guid" as written by the 12005 callback.
            LocalDingMemberListInfoResult info = null;
            var fileList = GetBomFileList().Find(r => r.diagramguid == guid);
            // A design that is not in the file list, or has no cached members, gives an empty
            // result with pcbid -1 rather than null.
            if (fileList == null)
            {
                info = new LocalDingMemberListInfoResult();
                info.pcbid = -1;
                return info;
            }
            string data = Global.GetCtr<FileCtr>().SqlReadDsnFileInfo(fileList.autoid.ToString() + "&" + fileList.diagramguid);
            if (data == null || data.Length <= 0)
            {
                info = new LocalDingMemberListInfoResult();
                info.pcbid = -1;
                return info;
            }
            // The parse result is returned as it stands, which the 12005 callback checks for null.
            info = JsonHelper.FromJSON<LocalDingMemberListInfoResult>(data);
            return info;
        }

        /// <summary>
        /// 刷新成员列表标记
        /// </summary>
        private int freshFlag = 0;

        /// <summary>
        /// 获取指定文件的最新版本 缓存的更新信息
        /// </summary>
        public HttpNewestDsnFileInfoResult GetFileNewestVersion(Int64 fileId, string guid)
        {
            // Reads the record the 12011 callback stored under "Version&fileId&guid"; nothing
            // cached returns null.
            HttpNewestDsnFileInfoResult listInfo = new HttpNewestDsnFileInfoResult();
            string data = Global.GetCtr<FileCtr>().SqlReadDsnFileInfo("Version&" + fileId.ToString() + "&" + guid);
            if (data == null)
            {
                return null;
            }
            listInfo = JsonHelper.FromJSON<HttpNewestDsnFileInfoResult>(data);
            return listInfo;
        }

        /// <summary>
        /// File name from the latest 12014, 12015, 12016 or 12017 request, used as the second part
        /// of the 12014 cache key.
        /// </summary>
        private string curFileName = string.Empty;
        /// <summary>
        /// 文件列表
        /// </summary>
        private List<HttpBomFileList> HttpBomFileList = new List<HttpBomFileList>();
        #region [控制器销毁]
        public override void DestroyCtr(int ClientPort)
        {
        }
        #endregion
        /// <summary>
        /// 列表当前页面
        /// </summary>
        private int pageIndex = 1;
    }
}
