/*
 * Runs the contacts and VIP window. OpenView requests the contact list and the friend requests.
 * The listeners then rebuild the contact view with one face image per contact, list the pending
 * requests, and show search, VIP and payment results. Accepting, rejecting, renaming or deleting
 * friends re-requests the affected lists. The package list holds either personal VIP packages or
 * team packages, and teamPackages records which was loaded last, so that buying sends the matching
 * payment request.
 */
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// Contacts: my friends with their face icons, search and add, the requests to me, memo names;
    /// and VIP: the packages, my state, and buying by QR code.
    /// </summary>
    public partial class ContactsPage : BaseDialog
    {
        public ContactsPage()
        {
            InitializeComponent();
            // Contacts are drawn with 32×32 icons from this list.
            list_contacts.LargeImageList = new ImageList { ImageSize = new Size(32, 32) };
        }

        private ContactMgrCtr Ctrl => Global.GetCtr<ContactMgrCtr>();
        /// <summary>
        /// Each item's Tag holds its contact, which the listener sets when it builds the item.
        /// </summary>
        private HttpContactDataInfo SelContact => list_contacts.SelectedItems.Count > 0 ? (HttpContactDataInfo)list_contacts.SelectedItems[0].Tag : null;
        private HttpNewFriendInfo SelRequest => list_requests.SelectedItem as HttpNewFriendInfo;
        /// <summary>
        /// Cleared before each search and set by the search result, so Add only ever targets the
        /// latest match.
        /// </summary>
        private HttpSearchContactInfo found;

        public override void OpenView()
        {
            ShowMember(list_requests, "nickname");
            ShowMember(list_packages, "name");
            Refresh20001();
            Ctrl.NewFriendList20004();
        }

        private void Refresh20001()
        {
            // Every contact list request goes through here, so the flag is always set to 1 before
            // it.
            Ctrl.setChangePageFlag(1);
            Ctrl.GetContactList20001();
        }

        private void Say(string text)
        {
            label_msg.Text = text;
        }

        private void ShowQr(HttpQRCodeFromVipPack order)
        {
            using (var generator = new QRCodeGenerator())
            using (var qr = new QRCode(generator.CreateQrCode(order.qrcode, QRCodeGenerator.ECCLevel.Q)))
            {
                picture_qr.Image = qr.GetGraphic(3);
            }
            Say("订单 " + order.ordernumber + "，请扫码支付 ¥" + order.price);
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.RefreshContact20001, args =>
            {
                list_contacts.Items.Clear();
                // The images are cleared together with the items so that indices stay aligned: the
                // third contact's image is added third and gets index Count - 1, which is 2.
                list_contacts.LargeImageList.Images.Clear();
                foreach (HttpContactDataInfo contact in Ctrl.contactData)
                {
                    // A contact without a face icon gets the built-in user image.
                    list_contacts.LargeImageList.Images.Add(Ctrl.getUserFaceicon(contact) ?? Properties.Resources.btn_User_Nlogin);
                    // A memo name, when set, is shown instead of the nickname.
                    string name = contact.memoname.Length > 0 ? contact.memoname : contact.nickname;
                    list_contacts.Items.Add(new ListViewItem(name, list_contacts.LargeImageList.Images.Count - 1) { Tag = contact });
                }
            });
            Listen(ViewCmd.SearchContact20002_Result, args =>
            {
                found = (HttpSearchContactInfo)args[0];
                Say("找到 " + found.nickname + (found.isfriend ? " (已是好友)" : string.Empty));
            });
            // Code 0 in args[1] means the request was sent; any other code is looked up in
            // Global.MsgLang by its text form, for example "5".
            Listen(ViewCmd.AddFriend20003t_Result, args => Say((int)args[1] == 0 ? "已发送好友请求" : Global.MsgLang[args[1].ToString()]));
            Listen(ViewCmd.NewFriendList20004_Result, args =>
            {
                list_requests.Items.Clear();
                // Only requests with state 0 are listed.
                list_requests.Items.AddRange(((HttpNewFriendResultInfo)args[0]).list.Where(r => r.state == 0).ToArray());
            });
            // Accepting changes both the contacts and the requests, so both are re-requested.
            Listen(ViewCmd.AddFriendConfirm20007_Result, args => { Refresh20001(); Ctrl.NewFriendList20004(); });
            Listen(ViewCmd.AddFriendReject20008_Result, args => Ctrl.NewFriendList20004());
            Listen(ViewCmd.ModifyFriendMemoname20005_Result, args => Refresh20001());
            Listen(ViewCmd.DeleteFriend20006_Result, args => Refresh20001());
            Listen(ViewCmd.GetVipPackage21001_Result, args =>
            {
                list_packages.Items.Clear();
                list_packages.Items.AddRange(((List<HttpVipPackageInfo>)args[0]).ToArray());
                // Marks the list as personal packages, which buying pays for by package id and
                // price.
                teamPackages = false;
            });
            Listen(ViewCmd.GetTeamPackage21005_Result, args =>
            {
                list_packages.Items.Clear();
                list_packages.Items.AddRange(((HttpVipPackageList)args[0]).list.ToArray());
                teamPackages = true;
            });
            // Anything other than a vip object with a non-zero isvip shows non-member.
            Listen(ViewCmd.GetUserVipInfo21002_Result, args => label_vip.Text = args[0] is HttpUserVipInfo vip && vip.isvip != 0 ? "会员" : "非会员");
            Listen(ViewCmd.GetQRCodeFromVipPackage21003_Result, args => ShowQr((HttpQRCodeFromVipPack)args[0]));
            Listen(ViewCmd.GetPayQRCodeFromTeamInfo21006_Result, args => ShowQr((HttpQRCodeFromVipPack)args[0]));
        }

        private bool teamPackages;

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            Refresh20001();
            Ctrl.NewFriendList20004();
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            found = null;
            Ctrl.SearchFriend20002(text_search.Text.Trim());
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            if (found != null) Ctrl.AddFriend20003(found.userid);
        }

        private void btn_accept_Click(object sender, EventArgs e)
        {
            if (SelRequest != null) Ctrl.AddFriendConfirm20007(SelRequest.userid, SelRequest.relaid);
        }

        private void btn_reject_Click(object sender, EventArgs e)
        {
            if (SelRequest != null) Ctrl.AddFriendReject20008(SelRequest.userid, SelRequest.relaid);
        }

        private void btn_read_Click(object sender, EventArgs e)
        {
            if (SelRequest != null) Ctrl.ReadNewMessage20010(SelRequest.relaid);
        }

        private void btn_memo_Click(object sender, EventArgs e)
        {
            if (SelContact != null) Ctrl.ModifyFriendMemoname20005(SelContact.contactsuserid, text_memo.Text.Trim());
        }

        private void btn_delete_Click(object sender, EventArgs e)
        {
            if (SelContact != null) Ctrl.DeleteFriend20006(SelContact.contactsuserid);
        }

        private void btn_packages_Click(object sender, EventArgs e)
        {
            Ctrl.GetVipPackage21001();
        }

        private void btn_teams_Click(object sender, EventArgs e)
        {
            Ctrl.GetTeamPackage21005();
        }

        private void btn_myvip_Click(object sender, EventArgs e)
        {
            Ctrl.GetUserVipInfo21002();
        }

        private void btn_buy_Click(object sender, EventArgs e)
        {
            if (!(list_packages.SelectedItem is HttpVipPackageInfo package))
            {
                return;
            }
            if (teamPackages)
            {
                // Team packages are paid for by id and the member count from num_count, with any
                // fraction dropped.
                Ctrl.GetPayQRCodeFromTeamInfo21006(package.id, (long)num_count.Value);
            }
            else
            {
                // Personal VIP packages are paid for by id and the package's own listed price.
                Ctrl.GetQRCodeFromVipPackage21003(package.id, package.price);
            }
        }
    }
}
