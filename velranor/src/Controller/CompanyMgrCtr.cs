/*
 * Client-side controller for company features: almost every operation is a pair made of a request
 * method and a matching _Result handler that takes a decoded reply, a result code and a key. Every
 * request method first checks Global.UserData.isLogin, then packs its arguments into an anonymous
 * object and passes it to Global.SendHttpClient with its HttpCompanyCmd code. On a nonzero code,
 * each handler shows a localized error dialog and stops. On a null reply it stops silently.
 * Otherwise most handlers forward the reply to the view with Global.SendViewCmd. The company-list
 * reply also stores companyData and currentCompany, and the exit and set-default replies refresh
 * that state by requesting the list again.
 */
using System.Windows.Forms;
using velranor.Model;
using velranor.View;


namespace velranor.Controller
{
    class CompanyMgrCtr : BaseCtr
    {
        /// <summary>
        /// Starts as an empty instance rather than null, so reads made before the first list reply
        /// get an empty object. It is replaced wholesale by each successful 14104 reply.
        /// </summary>
        public HttpCompanyDataListInfo companyData = new HttpCompanyDataListInfo();
        /// <summary>
        /// Stays null until a 14104 reply picks a company, and is set back to null when leaving a
        /// company succeeds.
        /// </summary>
        public HttpCompanyDataInfo currentCompany = null;
        public HttpCompanyPackageList packageList = null;

        public override void DestroyCtr(int ClientPort)
        {

        }

        /// <summary>
        /// My companies; the reply makes the default one current.
        /// </summary>
        public bool GetCompanyList14104()
        {
            // Returns false without sending anything, so a false result means either no login or a
            // send that SendHttpClient reported as failed; the caller cannot tell which.
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            // The list request has no fields, but an empty anonymous object is still passed as the
            // payload.
            object param = new
            {
              
            };
            return Global.SendHttpClient(HttpCompanyCmd.GetCompanyList14104, param, 6);
        }

        /// <summary>
        /// Handles the 14104 reply. It is the only handler in this class that writes the shared
        /// company state, and the exit and set-default handlers rely on it to rebuild that state.
        /// </summary>
        public void GetCompanyList14104_Result(HttpCompanyDataListInfo dic, int resultCode, string keyId)
        {
            // Any nonzero code counts as failure. The dialog title joins the localized "Error"
            // text with the command number, and the body is the message keyed by the code's
            // decimal text, so code 3 looks up "3".
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage(Global.MsgLang["Error"] + " 14104", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
                return;
            }
            // A null reply leaves the previous companyData and currentCompany untouched and sends
            // nothing to the view.
            if (dic == null)
                return;
            // Both fields are assigned before the view command is sent, so the stored state
            // already matches the reply being forwarded.
            companyData = dic;
            // The first entry flagged isdefault wins; otherwise the first non-null entry is used.
            // For example, [A not default, B default] gives B, [A, B] with neither flagged gives
            // A, and an empty list gives null.
            currentCompany = dic.list.Find(c => c.isdefault) ?? dic.list.Find(c => c != null);
            Global.SendViewCmd(ViewCmd.GetCompanyList14104_Result, new object[] { dic });
        }

        /// <summary>
        /// Requests the friend list of one company, identified by the id passed in as companyId.
        /// </summary>
        public bool GetCompanyFriendList14105(long id)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = id,
            };
            return Global.SendHttpClient(HttpCompanyCmd.GetCompanyFriendList14105, param, 6);
        }
        /// <summary>
        /// Forwards the friend list to the view unchanged; nothing is cached in this controller.
        /// </summary>
        public void GetCompanyFriendList14105_Result(HttpCompanyFriendListInfo dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14105", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

               return;
            }
            else
            {
            }

            // A successful code with a null body ends the call quietly, with no dialog and no view
            // command.
            if (dic == null)
            {
                return;
            }


            Global.SendViewCmd(ViewCmd.GetCompanyFriendList14105_Result, new object[] { dic});
        }

        /// <summary>
        /// Asks for the pending join requests of the given company; the reply goes to the view
        /// through the 14106 handler.
        /// </summary>
        public bool GetApplyJoinRequest14106(long id)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = id,
            };
            return Global.SendHttpClient(HttpCompanyCmd.GetApplyJoinRequest14106, param, 6);
        }
        public void GetApplyJoinRequest14106_Result(HttpJoinCompanyRequestList dic, int resultCode, string keyId)
        {
            // Same error path as the other handlers; only the command number in the dialog title
            // differs.
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14106", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }


            Global.SendViewCmd(ViewCmd.GetApplyJoinRequest14106_Result, new object[] { dic});
        }

        /// <summary>
        /// The three arguments are copied into an anonymous object whose property names match the
        /// parameter names, so renaming a property changes what is sent.
        /// </summary>
        public bool ModifyCompanyFriendRemarkName14107(long userId, string name, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                userId = userId,
                name = name,
                companyId = companyId,
            };
            return Global.SendHttpClient(HttpCompanyCmd.ModifyCompanyFriendRemarkName14107, param, 6);
        }
        /// <summary>
        /// The reply type HttpPcbDingResult is shared by most of the write operations here, and
        /// each handler forwards it under its own view command.
        /// </summary>
        public void ModifyCompanyFriendRemarkName14107_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14107", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }


            Global.SendViewCmd(ViewCmd.ModifyCompanyFriendRemarkName14107_Result, new object[] { dic});
        }


        /// <summary>
        /// Sends the user and company ids for the removal; local lists are not changed here, so any
        /// refresh has to come from the view side.
        /// </summary>
        public bool DeleteCompanyFriend14108(long userId, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                userId = userId,
                companyId= companyId,
            };
            return Global.SendHttpClient(HttpCompanyCmd.DeleteCompanyFriend14108, param, 6);
        }
        public void DeleteCompanyFriend14108_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14108", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }


            Global.SendViewCmd(ViewCmd.DeleteCompanyFriend14108_Result, new object[] { dic});
        }

        /// <summary>
        /// Takes the relaid value along with name, user and company ids. Its payload has exactly
        /// the same shape as the 14110 reject call; only the command code differs.
        /// </summary>
        public bool AdminAgreeJoinRequest14109(long relaid,string name, long userId, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                relaid = relaid,
                name = name,
                userId = userId,
                companyId = companyId,
            };
            return Global.SendHttpClient(HttpCompanyCmd.AdminAgreeJoinRequest14109, param, 6);
        }
        /// <summary>
        /// On success the reply goes to the view under the 14109 command; the join-request list
        /// held by the view is not reloaded from here.
        /// </summary>
        public void AdminAgreeJoinRequest14109_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14109", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.AdminAgreeJoinRequest14109_Result, new object[] { dic});
        }

        /// <summary>
        /// Mirrors AdminAgreeJoinRequest14109 field for field, sending the same four values under
        /// the reject command.
        /// </summary>
        public bool AdminRejectJoinRequest14110(long relaid, string name, long userId, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                relaid = relaid,
                name = name,
                userId = userId,
                companyId = companyId,
            };
            return Global.SendHttpClient(HttpCompanyCmd.AdminRejectJoinRequest14110, param, 6);
        }
        /// <summary>
        /// Error handling matches the other handlers, with 14110 shown in the dialog title.
        /// </summary>
        public void AdminRejectJoinRequest14110_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14110", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }
        }


        /// <summary>
        /// Always asks for page 1 with a page size of 30; the search key is passed as given, so
        /// later pages cannot be requested through this method.
        /// </summary>
        public bool SearchCompany14111(string key)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                pageNumber = 1,
                pageSize = 30,
                key = key,
            };

            return Global.SendHttpClient(HttpCompanyCmd.SearchCompany14111, param, 6);
        }
        /// <summary>
        /// Forwards the search result list to the view unchanged.
        /// </summary>
        public void SearchCompany14111_Result(HttpSearchCompanyDataList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14111", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.SearchCompany14111_Result, new object[] { dic });
        }


        /// <summary>
        /// Sends the package type and company id to get goods details before an order is placed.
        /// </summary>
        public bool GetPreOrderGoodsInfo14112(long packageType, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                packageType = packageType,
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.GetPreOrderGoodsInfo14112, param, 6);
        }
        public void GetPreOrderGoodsInfo14112_Result(HttpPrePayGoodInfo dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14112", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.GetPreOrderGoodsInfo14112_Result, new object[] { dic });
        }

        /// <summary>
        /// The invoice fields are sent exactly as given, whatever invoiceFlag holds; no field is
        /// checked or trimmed here.
        /// </summary>
        public bool PackagePurchasePreOrder14113(long packageType, long companyId, long invoiceFlag, string header, string taxnumber, string invoiceemail)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                packageType = packageType,
                companyId = companyId,
                invoiceFlag = invoiceFlag,
                header = header,
                taxnumber = taxnumber,
                invoiceemail = invoiceemail,
            };

            return Global.SendHttpClient(HttpCompanyCmd.PackagePurchasePreOrder14113, param, 6);
        }
        /// <summary>
        /// The order info reply is forwarded to the view, which can later pass its order number to
        /// 14114 or 14115.
        /// </summary>
        public void PackagePurchasePreOrder14113_Result(HttpCompanyOrderInfo dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14113", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.PackagePurchasePreOrder14113_Result, new object[] { dic });
        }

        /// <summary>
        /// Identifies the order by company id and ordernumber and asks for a fresh QR code for that
        /// unpaid order.
        /// </summary>
        public bool PackagePurchaseRefreshQRCode14114(long companyId, string ordernumber)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = companyId,
                ordernumber = ordernumber,
            };

            return Global.SendHttpClient(HttpCompanyCmd.PackagePurchaseRefreshQRCode14114, param, 6);
        }
        /// <summary>
        /// Forwards the new QR code reply to the view under the 14114 command.
        /// </summary>
        public void PackagePurchaseRefreshQRCode14114_Result(HttpCompanyUnpaidOrderQRCode dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14114", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.PackagePurchaseRefreshQRCode14114_Result, new object[] { dic });
        }

        /// <summary>
        /// Sends the company id, order number and traceno together as one payload.
        /// </summary>
        public bool WriteWaterBill14115(long companyId, string ordernumber, string traceno)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = companyId,
                ordernumber = ordernumber,
                traceno = traceno,
            };

            return Global.SendHttpClient(HttpCompanyCmd.WriteWaterBill14115, param, 6);
        }
        public void WriteWaterBill14115_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14115", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.WriteWaterBill14115_Result, new object[] { dic });
        }


        /// <summary>
        /// Lists the unpaid package orders of one company; only companyId is sent.
        /// </summary>
        public bool GetUnpaidPackageOrderList14116(long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.GetUnpaidPackageOrderList14116, param, 6);
        }
        /// <summary>
        /// Forwards the unpaid order list to the view; nothing is stored in packageList or any
        /// other field.
        /// </summary>
        public void GetUnpaidPackageOrderList14116_Result(HttpCompanyUnpaidPackageOrderList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14116", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.GetUnpaidPackageOrderList14116_Result, new object[] { dic });
        }
        /// <summary>
        /// Sends name, userId and companyId for the new company friend entry.
        /// </summary>
        public bool AddCompanyFriendInfo14117(string name, long userId, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                name = name,
                userId= userId,
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.AddCompanyFriendInfo14117, param, 6);
        }
        public void AddCompanyFriendInfo14117_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14117", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.AddCompanyFriendInfo14117_Result, new object[] { dic });
        }


       /// <summary>
       /// The user field in this payload is named userid, all lowercase, while 14107 and 14108 use
       /// userId; keep each spelling as it is when editing.
       /// </summary>
       public bool AdminChangeCompanyAdmin14118(long userid, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                userid = userid,
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.AdminChangeCompanyAdmin14118, param, 6);
        }
        public void AdminChangeCompanyAdmin14118_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14118", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.AdminChangeCompanyAdmin14118_Result, new object[] { dic });
        }

        /// <summary>
        /// Only the company id is sent for dismissal.
        /// </summary>
        public bool AdminDismissCompany14119(long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.AdminDismissCompany14119, param, 6);
        }
        /// <summary>
        /// On success the view is told, but companyData and currentCompany are left as they are,
        /// unlike the exit handler.
        /// </summary>
        public void AdminDismissCompany14119_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14119", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.AdminDismissCompany14119_Result, new object[] { dic });
        }

        /// <summary>
        /// Only the company id is sent to leave it.
        /// </summary>
        public bool ExitCompany14120(long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.ExitCompany14120, param, 6);
        }
        /// <summary>
        /// After a successful exit this handler sends no view command of its own. The view learns
        /// of the change only through the 14104 list reply that it triggers.
        /// </summary>
        public void ExitCompany14120_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14120", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            // Cleared before the list is requested again, so no code reads the left company as
            // current while the new list is pending.
            currentCompany = null;

            // The return value is ignored. If login has ended or the send fails, currentCompany
            // stays null and companyData keeps the old list.
            GetCompanyList14104();
        }

        public bool SetDefaultCompany14121(long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.SetDefaultCompany14121, param, 6);
        }
        /// <summary>
        /// On success the list is fetched again so that currentCompany is chosen from the server's
        /// new default, through the isdefault search in the 14104 handler.
        /// </summary>
        public void SetDefaultCompany14121_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14121", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            // currentCompany is not cleared first, so it keeps pointing at the old company until
            // the list reply replaces it.
            GetCompanyList14104();
        }

        /// <summary>
        /// All four arguments are sent as given, with no checks on code or number.
        /// </summary>
        public bool InviteCompanyEmploy14122(string name, long companyId, string code, string  number)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                name = name,
                companyId = companyId,
                code = code,
                number = number,
            };

            return Global.SendHttpClient(HttpCompanyCmd.InviteCompanyEmploy14122, param, 6);
        }
        public void InviteCompanyEmploy14122_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14122", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.InviteCompanyEmploy14122_Result, new object[] { dic });
        }

        /// <summary>
        /// Looks up print order info by the number string within one company.
        /// </summary>
        public bool GetPrintOrderInfo14123(string number, long companyId)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }

            object param = new
            {
                number = number,
                companyId = companyId,
            };

            return Global.SendHttpClient(HttpCompanyCmd.GetPrintOrderInfo14123, param, 6);
        }
        /// <summary>
        /// Forwards the print order info list to the view. Like the other forwarding handlers, a
        /// null body ends the call without a dialog.
        /// </summary>
        public void GetPrintOrderInfo14123_Result(HttpPrintOrderInfoList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog msgBox = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                msgBox.ShowMessage(Global.MsgLang["Error"] + " 14123", Global.MsgLang[resultCode.ToString()]);
                msgBox.ShowDialog();

                return;
            }
            else
            {
            }

            if (dic == null)
            {
                return;
            }

            Global.SendViewCmd(ViewCmd.GetPrintOrderInfo14123_Result, new object[] { dic });
        }

    }
}
