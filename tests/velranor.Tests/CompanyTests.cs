/*
 * Drives the company controller against the fixture's cloud, where users and companies are seeded
 * before a user signs in. Each numbered request is sent inside ProgramFixture.WaitViewCmd, and the
 * first argument of its reply command is cast to the reply model; List and Members wrap the two
 * lookups used most. Requests with no awaited reply, such as a rejection or a direct member add,
 * are checked by polling with SpinWait or ProgramFixture.Until. Two tests open View.CompanyPage
 * and read its ListBoxes and Labels by position.
 */
using System.Linq;
using System.Threading;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class CompanyTests
    {
        /// <summary>
        /// Looked up from Global on every access, so each call reaches the controller Global
        /// currently holds.
        /// </summary>
        private CompanyMgrCtr Company => Global.GetCtr<CompanyMgrCtr>();

        private HttpCompanyDataListInfo List()
        {
            return (HttpCompanyDataListInfo)ProgramFixture.WaitViewCmd(ViewCmd.GetCompanyList14104_Result, () => Company.GetCompanyList14104())[0];
        }

        private HttpCompanyFriendListInfo Members(long id)
        {
            return (HttpCompanyFriendListInfo)ProgramFixture.WaitViewCmd(ViewCmd.GetCompanyFriendList14105_Result, () => Company.GetCompanyFriendList14105(id))[0];
        }

        [Fact]
        public void Companies_TheDefaultIsCurrent_MembersJoinByInvitationAndAreNamedOrRemoved()
        {
            ProgramFixture.Cloud.AddUser("13800000041", "oli123", "oli");
            ProgramFixture.Cloud.AddUser("13800000042", "pam123", "pam");
            long pam = ProgramFixture.Cloud.GetUser("13800000042").Id;
            long studio = ProgramFixture.Cloud.AddCompany("电路工作室", "13800000041");
            long second = ProgramFixture.Cloud.AddCompany("第二工作室", "13800000041");
            ProgramFixture.SignIn("13800000041", "oli123", "oli");

            Assert.Equal(2, List().list.Count);
            // After sign-in, the company created first for the admin is the current one.
            Assert.Equal(studio, Company.currentCompany.companyid);
            // Setting the default replies with the company list, and currentCompany moves to the
            // second company.
            ProgramFixture.WaitViewCmd(ViewCmd.GetCompanyList14104_Result, () => Company.SetDefaultCompany14121(second));
            Assert.Equal(second, Company.currentCompany.companyid);
            // "电路" matches only the first company's name, not "第二工作室".
            Assert.Equal(studio, ((HttpSearchCompanyDataList)ProgramFixture.WaitViewCmd(ViewCmd.SearchCompany14111_Result, () => Company.SearchCompany14111("电路"))[0]).list.Single().companyid);

            // The invitation creates one join request for the invited phone number; once the admin
            // agrees, the member carries the name given in the invitation.
            ProgramFixture.WaitViewCmd(ViewCmd.InviteCompanyEmploy14122_Result, () => Company.InviteCompanyEmploy14122("小潘", studio, "86", "13800000042"));
            var request = ((HttpJoinCompanyRequestList)ProgramFixture.WaitViewCmd(ViewCmd.GetApplyJoinRequest14106_Result, () => Company.GetApplyJoinRequest14106(studio))[0]).list.Single();
            ProgramFixture.WaitViewCmd(ViewCmd.AdminAgreeJoinRequest14109_Result, () => Company.AdminAgreeJoinRequest14109(request.relaid, request.name, request.userid, studio));
            Assert.Equal("小潘", Members(studio).list.Single(m => m.userid == pam).name);

            ProgramFixture.WaitViewCmd(ViewCmd.ModifyCompanyFriendRemarkName14107_Result, () => Company.ModifyCompanyFriendRemarkName14107(pam, "潘工", studio));
            Assert.Equal("潘工", Members(studio).list.Single(m => m.userid == pam).name);
            // Removing the member leaves only the admin.
            ProgramFixture.WaitViewCmd(ViewCmd.DeleteCompanyFriend14108_Result, () => Company.DeleteCompanyFriend14108(pam, studio));
            Assert.Single(Members(studio).list);

            ProgramFixture.WaitViewCmd(ViewCmd.InviteCompanyEmploy14122_Result, () => Company.InviteCompanyEmploy14122("小欧", second, "86", "13800000042"));
            request = ((HttpJoinCompanyRequestList)ProgramFixture.WaitViewCmd(ViewCmd.GetApplyJoinRequest14106_Result, () => Company.GetApplyJoinRequest14106(second))[0]).list.Single();
            // A rejection sends no awaited reply. Each poll sends its own list request and waits
            // for it, until no request is left.
            Company.AdminRejectJoinRequest14110(request.relaid, request.name, request.userid, second);
            Assert.True(SpinWait.SpinUntil(() => ((HttpJoinCompanyRequestList)ProgramFixture.WaitViewCmd(ViewCmd.GetApplyJoinRequest14106_Result, () => Company.GetApplyJoinRequest14106(second))[0]).list.Count == 0, 5000));
        }

        [Fact]
        public void Admin_HandsOver_TheOldAdminLeaves_TheNewOneDismisses()
        {
            ProgramFixture.Cloud.AddUser("13800000043", "qin123", "qin");
            ProgramFixture.Cloud.AddUser("13800000044", "rex123", "rex");
            long rex = ProgramFixture.Cloud.GetUser("13800000044").Id;
            long company = ProgramFixture.Cloud.AddCompany("交接公司", "13800000043");
            ProgramFixture.SignIn("13800000043", "qin123", "qin");
            // The direct add is not awaited, so the test polls until the admin and the new member
            // are listed.
            Company.AddCompanyFriendInfo14117("雷", rex, company);
            Assert.True(SpinWait.SpinUntil(() => Members(company).list.Count == 2, 5000));

            ProgramFixture.WaitViewCmd(ViewCmd.AdminChangeCompanyAdmin14118_Result, () => Company.AdminChangeCompanyAdmin14118(rex, company));
            Assert.True(Members(company).list.Single(m => m.userid == rex).isadmin);
            // Once the old admin hands over and leaves, their company list is empty and no company
            // is current.
            Company.ExitCompany14120(company);
            Assert.True(SpinWait.SpinUntil(() => List().list.Count == 0 && Company.currentCompany == null, 5000));

            ProgramFixture.SignIn("13800000044", "rex123", "rex");
            Assert.True(List().list.Single().isadmin);
            ProgramFixture.WaitViewCmd(ViewCmd.AdminDismissCompany14119_Result, () => Company.AdminDismissCompany14119(company));
            Assert.Empty(List().list);
        }

        [Fact]
        public void CompanyPage_ShowsTheMemberAddedAndTheNewAdmin_AsksJoinRequestsOnlyAsAdmin()
        {
            ProgramFixture.Cloud.AddUser("13800000046", "tia123", "tia");
            ProgramFixture.Cloud.AddUser("13800000047", "ugo123", "ugo");
            long ugo = ProgramFixture.Cloud.GetUser("13800000047").Id;
            long company = ProgramFixture.Cloud.AddCompany("页面公司", "13800000046");
            ProgramFixture.SignIn("13800000046", "tia123", "tia");
            // Marks the message log before the page opens, so the final check covers only what
            // happens while it runs.
            int mark = ProgramFixture.LogMark();
            using (var page = new View.CompanyPage())
            {
                page.Show();
                var lists = page.Controls.OfType<System.Windows.Forms.ListBox>().ToList();
                // The ListBoxes are taken by position: index 0 lists companies and 2 the selected
                // company's members.
                System.Windows.Forms.ListBox companies = lists[0], members = lists[2];
                Assert.True(ProgramFixture.Until(() => companies.Items.Count == 1));
                companies.SelectedIndex = 0;
                Assert.True(ProgramFixture.Until(() => members.Items.Count == 1));

                Company.AddCompanyFriendInfo14117("乌", ugo, company);
                Assert.True(ProgramFixture.Until(() => members.Items.Count == 2));
                Company.AdminChangeCompanyAdmin14118(ugo, company);
                // Each member entry is a string beginning with the user id and a space; the
                // admin's ends with "[管理员]", and after the handover that is the added member.
                Assert.True(ProgramFixture.Until(() => members.Items.Cast<string>().Single(m => m.EndsWith("[管理员]")).StartsWith(ugo + " ")));

                // Every request before this one has had its reply.
                List();
                // No message was logged from the mark on, while the page ran both as admin and
                // after the handover.
                Assert.Empty(ProgramFixture.MessagesSince(mark));
            }
        }

        [Fact]
        public void Package_OrderedWithInvoice_StaysUnpaid_WithItsTraceNumber()
        {
            ProgramFixture.Cloud.AddUser("13800000045", "sue123", "sue");
            long company = ProgramFixture.Cloud.AddCompany("采购公司", "13800000045");
            ProgramFixture.SignIn("13800000045", "sue123", "sue");

            using (var page = new View.CompanyPage())
            {
                page.Show();
                var companies = page.Controls.OfType<System.Windows.Forms.ListBox>().First();
                Assert.True(ProgramFixture.Until(() => companies.Items.Count == 1));
                companies.SelectedIndex = 0;
                // The package's goods: name, price, members and days.
                ProgramFixture.Click(page, "套餐信息");
                // The last Label must read as name, "¥" and price, then member count and days,
                // separated by full-width commas.
                Assert.True(ProgramFixture.Until(() => System.Text.RegularExpressions.Regex.IsMatch(page.Controls.OfType<System.Windows.Forms.Label>().Last().Text, @"^\S+ ¥[\d.]+，\d+ 人，\d+ 天$")));
            }
            // The tax number given with the order, "91110000", must come back on the printed
            // order.
            var order = (HttpCompanyOrderInfo)ProgramFixture.WaitViewCmd(ViewCmd.PackagePurchasePreOrder14113_Result, () => Company.PackagePurchasePreOrder14113(1, company, 1, "采购公司", "91110000", "a@b.c"))[0];
            // Writes trace number TR123 against the order; the order stays on the unpaid list
            // carrying that number.
            ProgramFixture.WaitViewCmd(ViewCmd.WriteWaterBill14115_Result, () => Company.WriteWaterBill14115(company, order.ordernumber, "TR123"));

            var unpaid = ((HttpCompanyUnpaidPackageOrderList)ProgramFixture.WaitViewCmd(ViewCmd.GetUnpaidPackageOrderList14116_Result, () => Company.GetUnpaidPackageOrderList14116(company))[0]).list.Single();
            Assert.Equal("TR123", unpaid.traceno);
            var printed = ((HttpPrintOrderInfoList)ProgramFixture.WaitViewCmd(ViewCmd.GetPrintOrderInfo14123_Result, () => Company.GetPrintOrderInfo14123(order.ordernumber, company))[0]).list.Single();
            Assert.Equal("91110000", printed.taxnumber);
        }
    }
}
