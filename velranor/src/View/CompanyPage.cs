/*
 * Runs the company window. OpenView sets the list display members and requests my companies, and
 * the listeners registered in RegisterListen fill the lists and status label from each result.
 * Most buttons send one CompanyMgrCtr request, with CompanyId and UserId read from the form at
 * click time. Membership changes re-request the member list, while an admin change or a dismissal
 * re-requests the company list. A placed order is kept in order so that QR refresh and trace
 * number submission target it.
 */
using QRCoder;
using System;
using System.Linq;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// My companies and the current one; a company's members, join requests and admin jobs;
    /// searching companies; buying a company package, its unpaid orders and order lookup.
    /// </summary>
    public partial class CompanyPage : BaseDialog
    {
        public CompanyPage()
        {
            InitializeComponent();
        }

        private CompanyMgrCtr Ctrl => Global.GetCtr<CompanyMgrCtr>();
        /// <summary>
        /// Falls back from the selected company to the current company and then to -1 when neither
        /// exists.
        /// </summary>
        private long CompanyId => (list_companies.SelectedItem as HttpCompanyDataInfo)?.companyid ?? Ctrl.currentCompany?.companyid ?? -1;
        /// <summary>
        /// Gives -1 when the user id box is empty or not a number.
        /// </summary>
        private long UserId => long.TryParse(text_userid.Text.Trim(), out long id) ? id : -1;
        /// <summary>
        /// Set only by the pre-order result and null until then, so QR refresh and trace submission
        /// do nothing before an order is placed.
        /// </summary>
        private HttpCompanyOrderInfo order;

        public override void OpenView()
        {
            ShowMember(list_companies, "name");
            ShowMember(list_found, "name");
            ShowMember(list_requests, "nickname");
            Ctrl.GetCompanyList14104();
        }

        private void Say(string text)
        {
            label_msg.Text = text;
        }

        private void ShowOrder(string number, string qrcode)
        {
            using (var generator = new QRCodeGenerator())
            using (var qr = new QRCode(generator.CreateQrCode(qrcode, QRCodeGenerator.ECCLevel.Q)))
            {
                // ECC level Q and 3 pixels per module fix the image's robustness and size.
                picture_qr.Image = qr.GetGraphic(3);
            }
            Say("订单 " + number + " 待支付");
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.GetCompanyList14104_Result, args =>
            {
                // The company selected stays selected, as the list now has it.
                long selected = (list_companies.SelectedItem as HttpCompanyDataInfo)?.companyid ?? -1;
                list_companies.Items.Clear();
                list_companies.Items.AddRange(((HttpCompanyDataListInfo)args[0]).list.ToArray());
                // Find returns null when the company is gone, which leaves nothing selected.
                list_companies.SelectedItem = ((HttpCompanyDataListInfo)args[0]).list.Find(c => c.companyid == selected);
                label_current.Text = "当前企业: " + (Ctrl.currentCompany?.name ?? "无");
            });
            Listen(ViewCmd.SearchCompany14111_Result, args =>
            {
                list_found.Items.Clear();
                list_found.Items.AddRange(((HttpSearchCompanyDataList)args[0]).list.ToArray());
            });
            Listen(ViewCmd.GetCompanyFriendList14105_Result, args =>
            {
                list_members.Items.Clear();
                foreach (HttpCompanyFriendInfo m in ((HttpCompanyFriendListInfo)args[0]).list)
                {
                    list_members.Items.Add(m.userid + " " + m.name + " (" + m.nickname + ")" + (m.isadmin ? " [管理员]" : string.Empty));
                }
            });
            Listen(ViewCmd.GetApplyJoinRequest14106_Result, args =>
            {
                list_requests.Items.Clear();
                list_requests.Items.AddRange(((HttpJoinCompanyRequestList)args[0]).list.ToArray());
            });
            // All five member-changing results share one refresh of members and requests.
            foreach (ViewCmd changed in new[] { ViewCmd.ModifyCompanyFriendRemarkName14107_Result, ViewCmd.DeleteCompanyFriend14108_Result, ViewCmd.AdminAgreeJoinRequest14109_Result, ViewCmd.InviteCompanyEmploy14122_Result, ViewCmd.AddCompanyFriendInfo14117_Result })
            {
                Listen(changed, args => Members());
            }
            Listen(ViewCmd.AdminChangeCompanyAdmin14118_Result, args => Ctrl.GetCompanyList14104());
            Listen(ViewCmd.AdminDismissCompany14119_Result, args => Ctrl.GetCompanyList14104());
            Listen(ViewCmd.GetPreOrderGoodsInfo14112_Result, args =>
            {
                var goods = (HttpPrePayGoodInfo)args[0];
                // Shows the package's name, price, member count and days before the user orders.
                Say(goods.name + " ¥" + goods.price + "，" + goods.members + " 人，" + goods.days + " 天");
            });
            Listen(ViewCmd.PackagePurchasePreOrder14113_Result, args =>
            {
                order = (HttpCompanyOrderInfo)args[0];
                ShowOrder(order.ordernumber, order.qrcode);
            });
            // A refreshed code replaces the picture but leaves order as it was.
            Listen(ViewCmd.PackagePurchaseRefreshQRCode14114_Result, args => ShowOrder(((HttpCompanyUnpaidOrderQRCode)args[0]).ordernumber, ((HttpCompanyUnpaidOrderQRCode)args[0]).qrcode));
            Listen(ViewCmd.WriteWaterBill14115_Result, args => Say("流水号已提交，待确认"));
            Listen(ViewCmd.GetUnpaidPackageOrderList14116_Result, args => ShowOrders("未支付", ((HttpCompanyUnpaidPackageOrderList)args[0]).list));
            Listen(ViewCmd.GetPrintOrderInfo14123_Result, args => ShowOrders("订单", ((HttpPrintOrderInfoList)args[0]).list));
        }

        private void ShowOrders(string title, System.Collections.Generic.List<HttpCompanyOrderInfo> orders)
        {
            list_orders.Items.Clear();
            // The invoice header and trace number appear only when non-empty; for example, an
            // order with an empty header and trace "T1" ends with " 流水:T1".
            list_orders.Items.AddRange(orders.Select(o => title + " " + o.ordernumber + " " + o.name + " ¥" + o.price + (o.header.Length > 0 ? " 发票:" + o.header : string.Empty) + (o.traceno.Length > 0 ? " 流水:" + o.traceno : string.Empty)).ToArray());
        }

        private void Members()
        {
            Ctrl.GetCompanyFriendList14105(CompanyId);
            // Join requests are for the company's admin only.
            list_requests.Items.Clear();
            // Admin status comes from the selected company, or else the current one; comparing
            // with true treats a missing company as not admin.
            if (((list_companies.SelectedItem as HttpCompanyDataInfo) ?? Ctrl.currentCompany)?.isadmin == true)
            {
                Ctrl.GetApplyJoinRequest14106(CompanyId);
            }
        }

        private void list_companies_SelectedIndexChanged(object sender, EventArgs e) => Members();
        private void btn_search_Click(object sender, EventArgs e) => Ctrl.SearchCompany14111(text_key.Text.Trim());
        private void btn_remark_Click(object sender, EventArgs e) => Ctrl.ModifyCompanyFriendRemarkName14107(UserId, text_name.Text.Trim(), CompanyId);
        private void btn_delete_Click(object sender, EventArgs e) => Ctrl.DeleteCompanyFriend14108(UserId, CompanyId);
        private void btn_add_Click(object sender, EventArgs e) => Ctrl.AddCompanyFriendInfo14117(text_name.Text.Trim(), UserId, CompanyId);
        private void btn_invite_Click(object sender, EventArgs e) => Ctrl.InviteCompanyEmploy14122(text_name.Text.Trim(), CompanyId, "86", text_phone.Text.Trim());
        private void btn_admin_Click(object sender, EventArgs e) => Ctrl.AdminChangeCompanyAdmin14118(UserId, CompanyId);
        private void btn_dismiss_Click(object sender, EventArgs e) => Ctrl.AdminDismissCompany14119(CompanyId);
        private void btn_exit_Click(object sender, EventArgs e) => Ctrl.ExitCompany14120(CompanyId);
        private void btn_default_Click(object sender, EventArgs e) => Ctrl.SetDefaultCompany14121(CompanyId);
        /// <summary>
        /// num_type's decimal value is cast to long, which drops any fraction.
        /// </summary>
        private void btn_goods_Click(object sender, EventArgs e) => Ctrl.GetPreOrderGoodsInfo14112((long)num_type.Value, CompanyId);
        /// <summary>
        /// The invoice flag is 1 when a header is typed and 0 otherwise, and the tax number and
        /// email are sent either way.
        /// </summary>
        private void btn_order_Click(object sender, EventArgs e) => Ctrl.PackagePurchasePreOrder14113((long)num_type.Value, CompanyId, text_header.Text.Trim().Length > 0 ? 1 : 0, text_header.Text.Trim(), text_tax.Text.Trim(), text_email.Text.Trim());
        private void btn_refreshqr_Click(object sender, EventArgs e) { if (order != null) Ctrl.PackagePurchaseRefreshQRCode14114(CompanyId, order.ordernumber); }
        /// <summary>
        /// Submits the trace number for the order placed on this page.
        /// </summary>
        private void btn_bill_Click(object sender, EventArgs e) { if (order != null) Ctrl.WriteWaterBill14115(CompanyId, order.ordernumber, text_trace.Text.Trim()); }
        private void btn_unpaid_Click(object sender, EventArgs e) => Ctrl.GetUnpaidPackageOrderList14116(CompanyId);
        private void btn_print_Click(object sender, EventArgs e) => Ctrl.GetPrintOrderInfo14123(text_trace.Text.Trim(), CompanyId);

        private void btn_agree_Click(object sender, EventArgs e)
        {
            if (list_requests.SelectedItem is HttpJoinCompanyRequest request) Ctrl.AdminAgreeJoinRequest14109(request.relaid, request.name, request.userid, CompanyId);
        }

        private void btn_reject_Click(object sender, EventArgs e)
        {
            if (list_requests.SelectedItem is HttpJoinCompanyRequest request)
            {
                Ctrl.AdminRejectJoinRequest14110(request.relaid, request.name, request.userid, CompanyId);
                // A rejected request leaves the list at once, whereas an agree waits for its
                // result to refresh the members.
                list_requests.Items.Remove(request);
            }
        }
    }
}
