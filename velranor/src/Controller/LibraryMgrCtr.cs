/*
 * Sends component library requests to the server and routes each reply to the views. Each request
 * method checks the login state, builds an anonymous parameter object, hands it to one of the
 * Global HTTP senders and returns that sender's bool. The matching _Result method receives the
 * reply: on a failed transport code it shows a localized error dialog, and otherwise it forwards
 * the data with Global.SendViewCmd. Paged lists are fetched by having the result handler call the
 * request method again with the next index while the reply reports more pages, gathering the pages
 * in fields that persist across calls. Downloads are serialized by a static semaphore that the
 * request takes and the result handler releases.
 */
using velranor.Model;
using velranor.View;
using EDA_Frame;
using EDA_Frame.Oss;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace velranor.Controller
{
    /// <summary>
    /// Requests numbered 142xx go through SendHttpClient, requests numbered 3100x go through
    /// SendHttpClient with two extra arguments, and the team-library calls go through
    /// SendNewHttpsClient or GetNewHttpsClient with a relative API path. Each request has a handler
    /// of similar name ending in _Result, which receives the deserialized reply, the transport
    /// result code and a key id.
    /// </summary>
    class LibraryMgrCtr : BaseCtr
    {
        /// <summary>
        /// Has an empty body, so destroying this controller for a client port releases nothing; the
        /// cached lists, the paging fields and the download semaphore keep their state.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {

        }

        /// <summary>
        /// Deletes category cateId of company companyId. Returns false without sending when no user
        /// is logged in, and otherwise returns whatever SendHttpClient returns.
        /// </summary>
        public bool DeleteLibraryClass14204(long companyId, long cateId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { companyId = companyId, cateId = cateId };
            return Global.SendHttpClient(HttpLibraryCmd.DeleteLibraryClass14204, param);
        }

        /// <summary>
        /// A nonzero resultCode shows a dialog titled with the localized Error text plus the
        /// command number. The dialog body is looked up in MsgLang by the code's decimal string,
        /// and the method then stops; most handlers below start this way. A null reply is dropped
        /// silently; otherwise the view receives the reply unchanged.
        /// </summary>
        public void DeleteLibraryClass14204_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14204",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.DeleteLibraryClass14204_Result, new object[] { dic });
        }
        /// <summary>
        /// Company of the paged category or part fetch in progress. GetLibraryClassList14205 and
        /// GetLibraryPartList14211 both write it, and their handlers read it back to decide where
        /// each page belongs.
        /// </summary>
        long currentCompanyId = -1;
        /// <summary>
        /// Per-company cache. Each entry holds a flat list of categories, and each category slot
        /// holds the parts fetched for it.
        /// </summary>
        public List<HttpCompanyClassPartList> companyPartList = new List<HttpCompanyClassPartList>();
        /// <summary>
        /// 1-based page index of the current 142xx paged fetch. The category and part handlers
        /// advance it before requesting the next page.
        /// </summary>
        long getIndex = 0;
        /// <summary>
        /// Categories of the selected company only. They are gathered across pages and handed to
        /// the view once the last page arrives.
        /// </summary>
        public List<HttpComponentClass> componentClassList = new List<HttpComponentClass>();
        /// <summary>
        /// Index 1 starts a fresh fetch and higher indexes continue one; the handler requests the
        /// follow-up pages itself. Each page holds up to 50 categories.
        /// </summary>
        public bool GetLibraryClassList14205(long companyId, long index)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Saved because the result handler reads the company and the page from these fields
            // rather than from the reply.
            currentCompanyId = companyId;
            getIndex = index;
            // The company gets its entry in the library cache when its categories are first read.
            if (getIndex == 1 && companyPartList.Find(r => r.companyInfo.companyid == companyId) == null)
            {
                // The company info comes from CompanyMgrCtr's company list when the company is
                // there. Otherwise a placeholder carrying only the id is stored, so later lookups
                // by companyid still match.
                companyPartList.Add(new HttpCompanyClassPartList { companyInfo = Global.GetCtr<CompanyMgrCtr>().companyData.list.Find(c => c.companyid == companyId) ?? new HttpCompanyDataInfo { companyid = companyId } });
            }
            // The shared category list is reset only when the selected company is fetched. Fetches
            // for other companies leave it untouched and only fill the per-company cache.
            if (getIndex == 1 && currentCompanyId == Global.GetCtr<CompanyMgrCtr>().currentCompany.companyid)
            {
                componentClassList.Clear();
            }
            var param = new { maxnum = 50, index = index, company = companyId};
            return Global.SendHttpClient(HttpLibraryCmd.GetLibraryClassList14205, param);
        }

        /// <summary>
        /// Each page goes to two places: the selected-company list as received, and the cache entry
        /// in flattened form. When pagenext is set, the handler requests page getIndex + 1 and
        /// waits for that reply. Only after the last page does the view receive componentClassList.
        /// </summary>
        public void GetLibraryClassList14205_Result(HttpComponentClassList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14205",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
            // When the fetched company is not the selected one, this list is skipped, so the view
            // then receives whatever the list already holds.
            if(currentCompanyId == Global.GetCtr<CompanyMgrCtr>().currentCompany.companyid)
            {
                foreach (var item in dic.list)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    componentClassList.Add(item);
                }
            }

            // cs is null when the company has no cache entry, for example when a fetch for an
            // unseen company began at an index above 1. The page then only affects the shared
            // list.
            var cs = companyPartList.Find(r => r.companyInfo.companyid == currentCompanyId);
            if(cs != null)
            {
                // Clearing on the first page drops the categories and their cached part lists from
                // an earlier fetch of this company.
                if(getIndex == 1)
                {
                    cs.componentClassList.Clear();
                }
                foreach (var item in dic.list)
                {
                    // Null items are skipped as in the loop above, and a null sublist adds none.
                    if (item == null)
                    {
                        continue;
                    }
                    // Each category is stored followed by its subcategories, all at one level,
                    // with only cateid and name set. For example, category 10 with subcategories
                    // 11 and 12 yields entries 10, 11, 12 in that order.
                    HttpComponentClassTotalList mRes = new HttpComponentClassTotalList();
                    mRes.cateid = item.cateid;
                    mRes.name = item.name;
                    cs.componentClassList.Add(mRes);
                    foreach (var it in item.sublist ?? new List<HttpComponentClass>())
                    {
                        HttpComponentClassTotalList mHesSub = new HttpComponentClassTotalList();
                        mHesSub.cateid = it.cateid;
                        mHesSub.name = it.name;
                        cs.componentClassList.Add(mHesSub);
                    }
                }
            }
            // On the next call getIndex is above 1, so neither the cache entry nor the shared list
            // is reset again. The loop ends only when a reply arrives with pagenext false.
            if (dic.pagenext)
            {
                getIndex++;
                GetLibraryClassList14205(currentCompanyId, getIndex);
            }
            else
            {
                Global.SendViewCmd(ViewCmd.GetLibraryClassList14205_Result, new object[] { componentClassList });
            }
        }

        /// <summary>
        /// Requests an upload token for filePath with extension ext under the given company. The
        /// handler forwards the token reply to the view.
        /// </summary>
        public bool GetLibraryToken14206(long companyId, string filePath, string ext)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { company = companyId, filepath = filePath, ext = ext };
            return Global.SendHttpClient(HttpLibraryCmd.GetLibraryToken14206, param);
        }

        public void GetLibraryToken14206_Result(HttpFileCheckAndGetTokenResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14206",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.GetLibraryToken14206_Result, new object[] { dic });
        }

        /// <summary>
        /// Sends the whole partList in one request under the key partlist.
        /// </summary>
        public bool AddLibraryPart14207(long companyId, List<HttpComponentInfo> partList)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { company = companyId, partlist = partList };
            return Global.SendHttpClient(HttpLibraryCmd.AddLibraryPart14207, param);
        }

        public void AddLibraryPart14207_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14207",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.AddLibraryPart14207_Result, new object[] { dic });
        }

        /// <summary>
        /// Changes the manufacturer text of library part libId in the company library.
        /// </summary>
        public bool ModifyLibraryPartManufacture14208(long companyId, long libId, string manuFacturer)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { companyid = companyId, libid = libId, manufacturer = manuFacturer };
            return Global.SendHttpClient(HttpLibraryCmd.ModifyLibraryPartManufacture14208, param);
        }

        /// <summary>
        /// On success nothing is forwarded to the view; only a failure becomes visible, as a
        /// dialog.
        /// </summary>
        public void ModifyLibraryPartManufacture14208_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14208",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
        }

        /// <summary>
        /// Replaces the PDF file reference of part libId with pdfFile.
        /// </summary>
        public bool ModifyLibraryPartPdf14209(long companyId, long libId, string pdfFile)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { companyid = companyId, libid = libId, pdffile = pdfFile };
            return Global.SendHttpClient(HttpLibraryCmd.ModifyLibraryPartPdf14209, param);
        }

        /// <summary>
        /// As with the manufacturer change, a successful reply is not forwarded anywhere.
        /// </summary>
        public void ModifyLibraryPartPdf14209_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14209",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
        }

        /// <summary>
        /// Deletes part libId from the company library; the reply handler only reports failures.
        /// </summary>
        public bool DeleteLibraryPart14210(long companyId, long libId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { companyid = companyId, libid = libId };
            return Global.SendHttpClient(HttpLibraryCmd.DeleteLibraryPart14210, param);
        }

        /// <summary>
        /// Success produces no view command, so the view cannot learn of the deletion from this
        /// handler.
        /// </summary>
        public void DeleteLibraryPart14210_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14210",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
        }

        /// <summary>
        /// Category of the part fetch in progress. Together with currentCompanyId and getIndex, it
        /// lets the handler find the cache slot for each page.
        /// </summary>
        long currentCateid = -1;
        /// <summary>
        /// Shares currentCompanyId and getIndex with the category fetch, so each handler reads
        /// whichever values the latest request wrote. On the first page the category's cached parts
        /// are emptied, and the slot is created when the cache has none, so a repeated fetch
        /// replaces the old parts instead of appending to them.
        /// </summary>
        public bool GetLibraryPartList14211(long companyId, long cateId, long index)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            currentCompanyId = companyId;
            getIndex = index;
            currentCateid = cateId;
            if (getIndex == 1)
            {
                var cs = companyPartList.Find(r => r.companyInfo.companyid == companyId);
                if(cs != null)
                {
                    var sub = cs.componentClassList.Find(r => r.cateid == cateId);
                    if (sub == null)
                    {
                        sub = new HttpComponentClassTotalList();
                        sub.cateid = cateId;
                        cs.componentClassList.Add(sub);
                    }
                    sub.list.Clear();
                }
            }
            var param = new { companyId = companyId, cateId = cateId, maxnum = 50, index = index };
            return Global.SendHttpClient(HttpLibraryCmd.GetLibraryPartList14211, param);
        }

        /// <summary>
        /// Appends each non-null part of the page to the category slot, creating the slot if the
        /// first-page setup did not. It repeats with the next index while pagenext is set.
        /// </summary>
        public void GetLibraryPartList14211_Result(HttpComponentInfoList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14211",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
            var cs = companyPartList.Find(r => r.companyInfo.companyid == currentCompanyId);
            if (cs != null)
            {
                var res = cs.componentClassList.Find(r => r.cateid == currentCateid);
                if(res == null)
                {
                    res = new HttpComponentClassTotalList();
                    res.cateid = currentCateid;
                    cs.componentClassList.Add(res);
                }
                foreach (var item in dic.list)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    res.list.Add(item);
                }
            }
            if (dic.pagenext)
            {
                getIndex++;
                GetLibraryPartList14211(currentCompanyId, currentCateid, getIndex);
            }
            else
            {
                // The view receives the whole company cache entry rather than only the fetched
                // parts, and receives null when that company has no entry.
                Global.SendViewCmd(ViewCmd.GetLibraryPartList14211_Result, new object[] { cs});
            }
        }

        /// <summary>
        /// Searches parts by key, with up to 100 results per page. Unlike the list fetches, the
        /// handler does not follow further pages, so the caller chooses which index to load.
        /// </summary>
        public bool SearchLibraryPart14212(string key, long index)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { key = key, maxnum = 100, index = index };
            return Global.SendHttpClient(HttpLibraryCmd.SearchLibraryPart14212, param);
        }

        /// <summary>
        /// Forwards only dic.list, the parts of the single page received.
        /// </summary>
        public void SearchLibraryPart14212_Result(HttpComponentInfoList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14212",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
            
            Global.SendViewCmd(ViewCmd.SearchLibraryPart14212_Result, new object[] { dic.list });
        }

        /// <summary>
        /// Copies the editable fields of info into the request, with companyid sent under the name
        /// company. Fields of info not listed in the object are not sent.
        /// </summary>
        public bool ModifyLibraryPart14213(HttpComponentInfo info)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { 
                company = info.companyid, libid = info.libid, partname = info.partname, boomfile = info.boomfile,
                boomsize = info.boomsize, boomfilekey = info.boomfilekey, boomfilemd5 = info.boomfilemd5,
                pcbfile = info.pcbfile, pcbsize = info.pcbsize, pcbfilekey = info.pcbfilekey, pcbfilemd5 = info.pcbfilemd5,
                partvalue = info.partvalue
            };
            return Global.SendHttpClient(HttpLibraryCmd.ModifyLibraryPart14213, param);
        }

        /// <summary>
        /// There is no null check on dic, so the view receives the reply object exactly as
        /// delivered whenever resultCode is 0.
        /// </summary>
        public void ModifyLibraryPart14213_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14213",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            Global.SendViewCmd(ViewCmd.ModifyLibraryPart14213_Result, new object[] { dic });
        }

        /// <summary>
        /// Checks the file key guid with extension ext and asks for a temporary token. The 3100x
        /// requests use a different command set and pass two extra arguments to SendHttpClient that
        /// the 142xx requests omit.
        /// </summary>
        public bool VerifyAndGetTempToken31001(string guid, string ext)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { filekey = guid, ext = ext };
            return Global.SendHttpClient(HttpLibrarymoduleCmd.VerifyAndGetTempToken31001, param, 6, "");
        }

        /// <summary>
        /// Forwards dic to the view whenever resultCode is 0, whether or not dic is null.
        /// </summary>
        public void VerifyAndGetTempToken31001_Result(HttpFileCheckAndGetTokenResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 31001",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            Global.SendViewCmd(ViewCmd.VerifyAndGetTempToken31001_Result, new object[] { dic });
        }

        /// <summary>
        /// Registers a library module. The name, description, the pk and sd URL, MD5 and size
        /// triples, the file key and the VIP level are all copied from info.
        /// </summary>
        public bool UploadResourceFile31002(HttpLibraryModuleUploadInfo info)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new
            {
                lmname = info.lmname, pkname = info.pkname, lmdesc = info.lmdesc, pkurl = info.pkurl,
                pkmd5 = info.pkmd5, pksize = info.pksize, 
                sdurl = info.sdurl, sdmd5 = info.sdmd5, sdsize = info.sdsize,
                filekey = info.filekey,
                viplevel = info.viplevel
            };
            return Global.SendHttpClient(HttpLibrarymoduleCmd.UploadResourceFile31002, param, 6, "");
        }

        /// <summary>
        /// Forwards the typed upload reply unchanged when resultCode is 0.
        /// </summary>
        public void UploadResourceFile31002_Result(HttpLibraryModuleUploadReturn31002 dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 31002",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            Global.SendViewCmd(ViewCmd.UploadResourceFile31002_Result, new object[] { dic });
        }

        /// <summary>
        /// Deletes library module lmid; the handler forwards the reply without a null check.
        /// </summary>
        public bool DeleteLibrary31003(long lmid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            var param = new { lmid = lmid };
            return Global.SendHttpClient(HttpLibrarymoduleCmd.DeleteLibrary31003, param, 6, "");
        }

        public void DeleteLibrary31003_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 31003",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            Global.SendViewCmd(ViewCmd.DeleteLibrary31003_Result, new object[] { dic });
        }

        /// <summary>
        /// 1-based page index shared by the personal and the public module fetches. Each of their
        /// handlers reads it back to request its next page.
        /// </summary>
        long libraryModuleIndex = 0;
        /// <summary>
        /// Keyword of the current module fetch, resent unchanged with every follow-up page.
        /// </summary>
        string searchKeyword = "";
        /// <summary>
        /// Personal modules gathered across pages, cleared when a fetch starts at index 1.
        /// </summary>
        public List<HttpLibraryModuleData> personalLibrary = new List<HttpLibraryModuleData>();
        /// <summary>
        /// Each page holds up to 50 modules. The parameter object is built before the clear, which
        /// does not affect it because it holds only the index, the page size and the keyword.
        /// </summary>
        public bool GetPersonalLibrary31004(long index, string keyword = "")
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            libraryModuleIndex = index;
            searchKeyword = keyword;
            var param = new { index = libraryModuleIndex, maxnum = 50, key = keyword };
            if (index == 1)
            {
                personalLibrary.Clear();
            }
            return Global.SendHttpClient(HttpLibrarymoduleCmd.GetPersonalLibrary31004, param, 6, "");
        }

        /// <summary>
        /// Appends the non-null modules, then either requests the next page with the saved keyword
        /// or, after the last page, hands the whole personalLibrary list to the view. The view
        /// receives this same list object, which a later fetch starting at index 1 empties.
        /// </summary>
        public void GetPersonalLibrary31004_Result(HttpLibraryModuleReturn31004 dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 31004",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
            foreach (var item in dic.list)
            {
                if (item == null)
                {
                    continue;
                }
                personalLibrary.Add(item);
            }
            if (dic.pagenext)
            {
                libraryModuleIndex++;
                GetPersonalLibrary31004(libraryModuleIndex, searchKeyword);
            }
            else
            {
                Global.SendViewCmd(ViewCmd.GetPersonalLibrary31004_Result, new object[] { personalLibrary });
            }
        }

        /// <summary>
        /// Public modules, filled page by page in the same way as personalLibrary.
        /// </summary>
        public List<HttpLibraryModuleData> publicLibrary = new List<HttpLibraryModuleData>();
        /// <summary>
        /// Unlike the other requests in this controller, this one has no login check, so it is sent
        /// while logged out too.
        /// </summary>
        public bool GetPublicLibrary31005(long index, string keyword = "")
        {
            libraryModuleIndex = index;
            searchKeyword = keyword;
            var param = new { index = libraryModuleIndex, maxnum = 50, key = keyword };
            if (index == 1)
            {
                publicLibrary.Clear();
            }
            return Global.SendHttpClient(HttpLibrarymoduleCmd.GetPublicLibrary31005, param, 6, "");
        }

        /// <summary>
        /// Public pages are deserialized with the same reply type as personal pages and gathered
        /// the same way into publicLibrary.
        /// </summary>
        public void GetPublicLibrary31005_Result(HttpLibraryModuleReturn31004 dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 31005",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }

            if (dic == null)
            {
                return;
            }
            foreach (var item in dic.list)
            {
                if (item == null)
                {
                    continue;
                }
                publicLibrary.Add(item);
            }
            if (dic.pagenext)
            {
                libraryModuleIndex++;
                GetPublicLibrary31005(libraryModuleIndex, searchKeyword);
            }
            else
            {
                Global.SendViewCmd(ViewCmd.GetPublicLibrary31005_Result, new object[] { publicLibrary });
            }
        }

        /// <summary>
        /// Requests the current user's teams from api/team/ with no parameters. It needs both the
        /// login flag and a non-null CurrentUserInfo, as every team-library call below does.
        /// </summary>
        public bool GetMyTeams()
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            return Global.GetNewHttpsClient("api/team/", NewHttpsCommand.getMyTeam, null);
        }

        /// <summary>
        /// In the reply body, codes 0 and 200 both mean success. Any other code is dropped without
        /// a dialog, unlike most of the team handlers below.
        /// </summary>
        public void GetMyTeams_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " GetMyTeam",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code != 0 && dic.code != 200)
            {
                return;
            }
            // dic.data is turned into JSON text with ToString and parsed again into the typed team
            // list.
            var res = JsonHelper.FromJSON<NewHttpsGetMyTeams_Data>(dic.data.ToString());

            Global.SendViewCmd(ViewCmd.ComLibPage_GetMyTeam, new object[] { res });
        }

        /// <summary>
        /// Creates a team named teamName through api/team/.
        /// </summary>
        public bool CreateTeam(string teamName)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { name = teamName };
            return Global.SendNewHttpsClient("api/team/", NewHttpsCommand.createTeam, param);
        }

        /// <summary>
        /// A transport failure shows the MsgLang text for its code, while a failure code in the
        /// body shows the server's own message. Code 200 is rewritten to 0 before forwarding, so
        /// the view checks a single success value.
        /// </summary>
        public void CreateTeam_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " CreateTeam",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code != 0 && dic.code != 200)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " CreateTeam",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            Global.SendViewCmd(ViewCmd.ComLibPage_CreateTeamResult, new object[] { dic });
        }

        /// <summary>
        /// Destroys the team identified by teamCode, which is sent under the key teamcode.
        /// </summary>
        public bool DestroyTeam(string teamCode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamCode };
            return Global.SendNewHttpsClient("api/team/", NewHttpsCommand.destroyTeam, param);
        }

        public void DestroyTeam_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " DestroyTeam",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code != 0 && dic.code != 200)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " DestroyTeam",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            Global.SendViewCmd(ViewCmd.ComLibPage_DestroyTeamResult, new object[] { dic });
        }

        /// <summary>
        /// Removes the current user from a team; the teamId argument is sent under the key teamcode
        /// to api/teamMember/.
        /// </summary>
        public bool MemberLeaveTeam(string teamId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamId };
            return Global.SendNewHttpsClient("api/teamMember/", NewHttpsCommand.leave, param);
        }

        public void MemberLeaveTeam_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " MemberLeaveTeam",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code != 0 && dic.code != 200)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " MemberLeaveTeam",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            Global.SendViewCmd(ViewCmd.ComLibPage_MemberLeaveTeamResult, new object[] { dic });
        }

        /// <summary>
        /// Removes member memberId from team teamId.
        /// </summary>
        public bool RemoveTeamMember(string teamId, long memberId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamId = teamId, memberId = memberId };
            return Global.SendNewHttpsClient("api/teamMember/", NewHttpsCommand.removeMember, param);
        }

        public void RemoveTeamMember_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " RemoveTeamMember",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code != 0 && dic.code != 200)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " RemoveTeamMember",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            Global.SendViewCmd(ViewCmd.ComLibPage_RemoveTeamMemberResult, new object[] { dic });
        }

        /// <summary>
        /// Non-VIP users get false before CurrentUserInfo is even checked, so they never send this
        /// request.
        /// </summary>
        public bool TeamMemberQuota()
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // vip才可获取
            if (!Global.IsVIP())
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            return Global.GetNewHttpsClient("api/team/", NewHttpsCommand.quota, null);
        }

        /// <summary>
        /// This handler rewrites 200 to 0 before the check. That accepts the same codes as the
        /// check-then-rewrite order used in the handlers above.
        /// </summary>
        public void TeamMemberQuota_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " TeamMemberQuota",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " TeamMemberQuota",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<NewHttpsGetTeamQuota_Return>(dic.data.ToString());

            Global.SendViewCmd(ViewCmd.ComLibPage_TeamMemberQuotaResult, new object[] { res });
        }

        /// <summary>
        /// Adds memberId to team teamId, always with readOnly set to false.
        /// </summary>
        public bool AddTeamMember(string teamId, long memberId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamId = teamId, memberId = memberId, readOnly = false };
            return Global.SendNewHttpsClient("api/teamMember/", NewHttpsCommand.addMember, param);
        }

        /// <summary>
        /// Forwards the parsed add-member data rather than the raw reply envelope.
        /// </summary>
        public void AddTeamMember_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " AddTeamMember",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " AddTeamMember",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<NewHttpsAddTeamMember_Return>(dic.data.ToString());

            Global.SendViewCmd(ViewCmd.ComLibPage_AddTeamMemberResult, new object[] { res });
        }

        /// <summary>
        /// Fetches member details of team teamCode, sent under the key teamcode.
        /// </summary>
        public bool GetMembersInfo(string teamCode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamCode };
            return Global.GetNewHttpsClient("api/team/", NewHttpsCommand.getMembersInfo, param);
        }

        /// <summary>
        /// Parses dic.data into the member-info type and forwards that to the view.
        /// </summary>
        public void getMembersInfo_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " GetMembersInfo",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " GetMembersInfo",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<NewHttpsGetMembersInfo_Return>(dic.data.ToString());

            Global.SendViewCmd(ViewCmd.ComLibPage_GetMembersInfoResult, new object[] { res });
        }

        /// <summary>
        /// Sends the whole part object as the body to a path built from part.uuid. The same uuid
        /// and the team code also go in the httpCmd argument.
        /// </summary>
        public bool UpdateComLibPart(HttpsCreateComLibPart_Return part, string teamcode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var header = new { UUID = part.uuid, teamcode = teamcode };
            return Global.SendNewHttpsClient($"api/teamlibrary/{part.uuid}/", NewHttpsCommand.updateCom, part, httpCmd: header);
        }

        /// <summary>
        /// Forwards the normalized envelope itself rather than parsed data.
        /// </summary>
        public void UpdateComLibPart_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " UpdateComLibPart",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " UpdateComLibPart",
                    dic.message);
                dialog.ShowDialog();
                return;
            }

            Global.SendViewCmd(ViewCmd.UpdateComLibPart_Result, new object[] { dic });
        }
        /// <summary>
        /// The object holding the uuid and team code is passed both as the body and as httpCmd.
        /// </summary>
        public bool DeleteComLibPart(string uuid, string teamcode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var header = new { UUID = uuid, teamcode = teamcode };
            return Global.SendNewHttpsClient($"api/teamlibrary/{uuid}/", NewHttpsCommand.deleteCom, header, httpCmd: header);
        }
        public void DeleteComLibPart_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " DeleteComLibPart",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " DeleteComLibPart",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            Global.SendViewCmd(ViewCmd.DeleteComLibPart_Result, new object[] { dic });
        }

        /// <summary>
        /// Asks for an upload location for one asset of part partuuid. The body carries the file
        /// MD5, the kind, the size and a fixed content type of application/json; the uuid and team
        /// code go in httpCmd.
        /// </summary>
        public bool GetUploadFileUrl(string partuuid, string teamcode, string partKind, string fileMd5, long fileSize)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var header = new { UUID = partuuid, teamcode = teamcode };
            var param = new { md5 = fileMd5, kind = partKind, contentType = "application/json", size = fileSize };
            return Global.SendNewHttpsClient($"api/teamlibrary/{partuuid}/asset/", NewHttpsCommand.presign, 
                param, httpCmd: header);
        }

        /// <summary>
        /// Parses the reply into HttpsUploadFilePart_Return, whose headers UploadFileConfirm later
        /// reads for the content type.
        /// </summary>
        public void GetUploadFileUrl_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " GetUploadFileUrl",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " GetUploadFileUrl",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<HttpsUploadFilePart_Return>(dic.data.ToString());
            Global.SendViewCmd(ViewCmd.GetUploadFileUrl_Result, new object[] { res });
        }

        /// <summary>
        /// Confirms an asset upload for part uid. res.headers is dereferenced, so res has to be a
        /// parsed reply carrying headers. The MD5 and size always come from fileInfo.pcbmd5 and
        /// fileInfo.pcbsize, whichever kind is chosen.
        /// </summary>
        public bool UploadFileConfirm(string teamcode, string target, string uid, HttpsUploadFilePart_Return res, OssUploadFileInfo fileInfo)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            string kind = "FOOTPRINT";
            // String == is an ordinal, case-sensitive comparison: only the exact text SYMBOL
            // selects SYMBOL, and any other target, including null, keeps FOOTPRINT.
            if(target == "SYMBOL")
            {
                kind = "SYMBOL";
            }
            var header = new { teamcode = teamcode, target = target, UUID = uid };
            var param = new { md5 = fileInfo.pcbmd5, kind = kind, contentType = res.headers.ContentType, size = fileInfo.pcbsize };
            return Global.SendNewHttpsClient($"api/teamlibrary/{uid}/asset/", NewHttpsCommand.confirm,
                param, httpCmd: header);
        }

        /// <summary>
        /// The confirmation returns a full part record, which is parsed and forwarded.
        /// </summary>
        public void UploadFileConfirm_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " UploadFileConfirm",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " UploadFileConfirm",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<HttpsCreateComLibPart_Return>(dic.data.ToString());
            Global.SendViewCmd(ViewCmd.UploadFileConfirm_Result, new object[] { res });
        }

        /// <summary>
        /// Lists the component types defined for team teamcode.
        /// </summary>
        public bool GetComponentTypesList(string teamcode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamcode };
            return Global.GetNewHttpsClient($"api/teamlibrary/", NewHttpsCommand.componentTypes, param);
        }

        /// <summary>
        /// Five built-in types that always lead the type choices; GetComponentTypesList_Result
        /// merges the server's types in after them.
        /// </summary>
        public List<string> ClassTypeList = new List<string>{ "IC/MCU", "IC/LDO_DCDC", "二极管", "电容", "电阻" };

        /// <summary>
        /// When the reply holds at least one type, ClassTypeList is rebuilt from the defaults. For
        /// example, a reply of IC/MCU and Sensor gives the five defaults followed by Sensor, six
        /// entries in all. A null or empty reply leaves the list as it was, and in every case the
        /// view receives the server's list rather than the merged one.
        /// </summary>
        public void GetComponentTypesList_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " ComponentTypes",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " ComponentTypes",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<List<string>>(dic.data.ToString());
            if(res != null && res.Count > 0)
            {
                // Starting again from the defaults keeps types from an earlier reply from building
                // up across calls.
                ClassTypeList = new List<string>{ "IC/MCU", "IC/LDO_DCDC", "二极管", "电容", "电阻" };
                // Concat keeps the defaults first, and Distinct keeps only the first occurrence,
                // so a server type equal to a default appears once.
                ClassTypeList = ClassTypeList.Concat(res).Distinct().ToList();
            }

            Global.SendViewCmd(ViewCmd.GetComponentTypesList_Result, new object[] { res });
        }

        /// <summary>
        /// Fetches the team's parts of classType in a single request, with no paging.
        /// </summary>
        public bool GetLibraryPartList(string teamcode, string classType)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamcode, classType = classType };
            return Global.GetNewHttpsClient($"api/teamlibrary/", NewHttpsCommand.getComponentsByType, param);
        }

        /// <summary>
        /// The reply data is a JSON array of part records.
        /// </summary>
        public void GetLibraryPartList_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " getComponentsByType",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " getComponentsByType",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<List<HttpsCreateComLibPart_Return>>(dic.data.ToString());

            Global.SendViewCmd(ViewCmd.GetLibraryPartList_Result, new object[] { res });
        }

        /// <summary>
        /// The send object is the body and the team code goes in httpCmd.
        /// </summary>
        public bool CreateComLibPart(string teamcode, HttpsCreateComLibPart_Send send)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamcode };
            return Global.SendNewHttpsClient("api/teamlibrary/", NewHttpsCommand.createCom, send, httpCmd: param);
        }

        /// <summary>
        /// Parses the created part, including the uuid that the update, asset and delete calls
        /// take.
        /// </summary>
        public void CreateComLibPart_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " CreateCom",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " CreateCom",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<HttpsCreateComLibPart_Return>(dic.data.ToString());
            Global.SendViewCmd(ViewCmd.CreateComLibPart_Result, new object[] { res });
        }

        /// <summary>
        /// Downloads a footprint by MD5 for the view that handles the main-form result.
        /// </summary>
        public bool DownloadComLibFootprint(string teamcode, string md5)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamcode, md5 = md5 };
            // Blocks the calling thread for up to 5000 ms. false means another download still
            // holds the semaphore, and nothing is sent.
            bool lockAcquired = _semaphore.Wait(5000);
            if (!lockAcquired)
            {
                return false;
            }
            // Set only after the semaphore is held, and both download requests take the semaphore
            // first, so no other download can change the flag before this reply is handled.
            downloadFlag = 1;
            return Global.GetNewHttpsClient("api/teamlibrary/", NewHttpsCommand.download, param);

        }

        /// <summary>
        /// Static with a count of 1, so at most one download is in flight across all instances of
        /// this controller. Either download request takes it, and the result handler's finally
        /// releases it.
        /// </summary>
        static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Async variant that awaits the semaphore instead of blocking the thread. Type 1 picks the
        /// symbol MD5 and every other value picks the footprint MD5. The login checks run before
        /// the wait, so their false returns never take the semaphore.
        /// </summary>
        public async Task<bool> DownloadComLibPart(string teamcode, HttpsCreateComLibPart_Return libPart, int type)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            object param;
            ///1:OSS_PARTTYPE_SYMBOL   2:OSS_PARTTYPE_FOOTPRINT
            if (type == 1)
            {
                param = new { teamcode = teamcode, md5 = libPart.symbolMd5 };
            }
            else
            {
                param = new { teamcode = teamcode, md5 = libPart.footprintMd5 };
            }
            bool lockAcquired = await _semaphore.WaitAsync(TimeSpan.FromSeconds(5));
            // 5秒后超时
            if (!lockAcquired)
            {
                return false;
            }
            // Flag 2 sends the reply to the general download result command instead of the
            // main-form one.
            downloadFlag = 2;
            return Global.GetNewHttpsClient("api/teamlibrary/", NewHttpsCommand.download, param);

        }

        /// <summary>
        /// Every path through the try reaches finally and releases the semaphore taken by the
        /// download request, including both early returns after an error dialog.
        /// AbandonedMutexException is caught and written to the console; any other exception
        /// propagates after the release. A downloadFlag other than 1 or 2 forwards nothing.
        /// </summary>
        public void DownloadComLibPart_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            try
            {
                if (resultCode != 0)
                {
                    MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                    dialog.ShowMessage(Global.MsgLang["Error"] + " Download",
                        Global.MsgLang[resultCode.ToString()]);
                    dialog.ShowDialog();
                    return ;
                }
                if (dic.code == 200)
                {
                    dic.code = 0;
                }
                if (dic.code != 0)
                {
                    MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                    dialog.ShowMessage(Global.MsgLang["Error"] + " Download",
                        dic.message);
                    dialog.ShowDialog();
                    return ;
                }
                var res = JsonHelper.FromJSON<HttpsDownloadPartFile_Return>(dic.data.ToString());
                if (downloadFlag == 1)
                {
                    Global.SendViewCmd(ViewCmd.DownloadComLibPart_MainformResult, new object[] { res });
                }
                else if (downloadFlag == 2)
                {
                    Global.SendViewCmd(ViewCmd.DownloadComLibPart_Result, new object[] { res });
                }
            }
            catch (AbandonedMutexException ex)
            {
                Console.WriteLine("锁被放弃:" + ex.Message);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        /// <summary>
        /// Which download is in flight: 1 for the footprint request, 2 for the part request, 0
        /// before any download. The result handler reads it to choose the view command.
        /// </summary>
        int downloadFlag = 0;
        /// <summary>
        /// Searches the team library with 0-based pages of 50. Page 0 clears the gathered results,
        /// and the team code and key are saved so the handler can request the following pages
        /// itself.
        /// </summary>
        public bool QueryLibraryPart(string teamcode, string key, long pageIndex = 0)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            currentPage = pageIndex;
            currentKey = key;
            currentTeamCode = teamcode;
            if(currentPage == 0)
            {
                QueryLibraryPartList.Clear();
            }
            var param = new { teamcode = teamcode, query = key, page = pageIndex, size = 50 };
            return Global.GetNewHttpsClient("api/teamlibrary/", NewHttpsCommand.getLibrary, param);
        }

        /// <summary>
        /// 0-based page of the current search, advanced by the handler.
        /// </summary>
        long currentPage = 0;
        /// <summary>
        /// Search hits gathered across pages; the view receives this same list object.
        /// </summary>
        List<HttpsCreateComLibPart_Return> QueryLibraryPartList = new List<HttpsCreateComLibPart_Return>();
        /// <summary>
        /// Team code and query reused for every follow-up page. An empty currentKey switches the
        /// handler to single-page mode.
        /// </summary>
        string currentTeamCode = string.Empty;
        string currentKey = string.Empty;
        /// <summary>
        /// With an empty key, the single page received is forwarded unchanged under
        /// GetTeamLibraryPart_Result and nothing is gathered. Otherwise the items are appended and
        /// the next page is requested while total exceeds (page + 1) * size. For total 120 and size
        /// 50, page 0 gives 50 &lt; 120 and page 1 gives 100 &lt; 120, then page 2 gives 150, so
        /// three pages and 120 items reach the view.
        /// </summary>
        public void QueryLibraryPart_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " getLibrary",
                    Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " getLibrary",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<HttpsQueryLibraryPart_Return>(dic.data.ToString());
            if(currentKey.Length == 0)
            {
                Global.SendViewCmd(ViewCmd.GetTeamLibraryPart_Result, new object[] { res });
            }
            else
            {
                foreach (var item in res.items)
                {
                    QueryLibraryPartList.Add(item);
                }
                // The stop test uses page and size from the reply rather than currentPage, so it
                // follows what the server reports.
                if(res.total > (res.page + 1) * res.size)
                {
                    currentPage++;
                    QueryLibraryPart(currentTeamCode, currentKey, currentPage);
                }
                else
                {
                    Global.SendViewCmd(ViewCmd.QueryLibraryPart_Result, new object[] { QueryLibraryPartList });
                }
            }
        }

        /// <summary>
        /// 获取库所有器件
        /// </summary>
        /// <returns></returns>
        public bool GetAllLibraryPart(string teamcode)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            // Clearing currentKey makes the shared handler forward this reply directly. The one
            // request asks for page 0 with up to 500 parts, and no further pages are requested.
            currentKey = string.Empty;
            var param = new { teamcode = teamcode, page = 0, size = 500 };
            return Global.GetNewHttpsClient("api/teamlibrary/", NewHttpsCommand.getLibrary, param);
        }

        /// <summary>
        /// 库器件同步
        /// </summary>
        /// <param name="teamId">团队Id</param>
        /// <param name="existList">清洗后存在器件的列表</param>
        /// <returns></returns>
        public bool InitLibrary(string teamId, List<NewHttpsInitLibrary_Return> existList)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            if (Global.GetCtr<UserLoginCtr>().CurrentUserInfo == null)
            {
                return false;
            }
            var param = new { teamcode = teamId };
            // existList is sent as the body and the team id as teamcode in httpCmd.
            var data = existList;
            return Global.SendNewHttpsClient("api/teamlibrary/", NewHttpsCommand.initLibrary, data, httpCmd: param);
        }

        /// <summary>
        /// A transport failure returns silently here, without the dialog the other handlers show,
        /// though a failure code in the body still shows the server's message. On success dic.data
        /// is parsed as the same item type that was sent.
        /// </summary>
        public void InitLibrary_Result(NewHttps_Return dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                return;
            }
            if (dic.code == 200)
            {
                dic.code = 0;
            }
            if (dic.code != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " InitLibrary",
                    dic.message);
                dialog.ShowDialog();
                return;
            }
            var res = JsonHelper.FromJSON<List<NewHttpsInitLibrary_Return>>(dic.data.ToString());

            Global.SendViewCmd(ViewCmd.InitLibrary_Result, new object[] { res });
        }
    }
}
