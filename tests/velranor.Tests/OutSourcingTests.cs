/*
 * Walks outsourcing orders through the controller between a poster signed in under a jia name and
 * a contractor under a yi name, switching the signed-in user for each side's step. Users and
 * Contracted derive the credentials the same way: the password is the phone's last four digits
 * plus a, and the name is jia or yi plus its last two digits. Each step waits on its result view
 * command. Along the way the tests check order state, lists and refusal messages for posting,
 * editing and deleting, applying and pricing, delivery and rating, cancelling with a refund ratio,
 * attachments sent from the page, and the wallet's identity and bank card steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class OutSourcingTests
    {
        private OurSourcingCtr Out => Global.GetCtr<OurSourcingCtr>();

        /// <summary>
        /// Waits on the given result view command while send runs and casts its first argument to
        /// T; a mismatched T throws InvalidCastException.
        /// </summary>
        private T Wait<T>(ViewCmd cmd, Action send)
        {
            return (T)ProgramFixture.WaitViewCmd(cmd, send)[0];
        }

        /// <summary>
        /// Posts an order under the given name with fixed terms and a deadline 30 days from now,
        /// and returns the order id from the add result.
        /// </summary>
        private long Post(string name)
        {
            return Wait<HttpAddTaskInfo>(ViewCmd.JiaAddNewTask32002_Result, () => Out.JiaAddNewTask32002(name, 1, 4, 1, "四层板", 1, DateTime.Now.AddDays(30), "qq 1", new List<HttpAttachlist>())).orderid;
        }

        /// <summary>
        /// Reads an order's current details, used to check its state and fields after a step.
        /// </summary>
        private HttpOrderInfo Read(long orderid)
        {
            return Wait<HttpGetOrderInformation>(ViewCmd.JiaGetOrderInformation32012_Result, () => Out.JiaGetOrderInformation32012(orderid, string.Empty));
        }

        /// <summary>
        /// Jia posts an order that Yi applies for and gets.
        /// </summary>
        private long Contracted(string jia, string yi, string name)
        {
            // On an eleven-digit phone, Substring(7) is its last four digits and Substring(9) its
            // last two. A phone ending 0075 signs in with 0075a as jia75, and the yi side is
            // derived the same way.
            ProgramFixture.SignIn(jia, jia.Substring(7) + "a", "jia" + jia.Substring(9));
            long orderid = Post(name);
            ProgramFixture.SignIn(yi, yi.Substring(7) + "a", "yi" + yi.Substring(9));
            // Yi applies at price 300, and Jia, signed back in, selects Yi by the cloud user id.
            Wait<HttpApplyTaskFor>(ViewCmd.YiApplyTaskForJia32015_Result, () => Out.YiApplyTaskForJia32015(orderid, 1, 4, "布线", "wx", 300));
            ProgramFixture.SignIn(jia, jia.Substring(7) + "a", "jia" + jia.Substring(9));
            long yiId = ProgramFixture.Cloud.GetUser(yi).Id;
            Wait<HttpJiaSelectedYi>(ViewCmd.JiaSelectedYi32017_Result, () => Out.JiaSelectedYi32017(orderid, yiId));
            return orderid;
        }

        private static void Users(params string[] phones)
        {
            foreach (string phone in phones)
            {
                // A phone ending in 1, 3 or 5 gets a jia name and any other a yi name: one ending
                // 0074 becomes yi74, one ending 0079 yi79.
                ProgramFixture.Cloud.AddUser(phone, phone.Substring(7) + "a", (phone.EndsWith("1") || phone.EndsWith("3") || phone.EndsWith("5") ? "jia" : "yi") + phone.Substring(9));
            }
        }

        [Fact]
        public void PostedOrder_IsListedReadModifiedAndDeletedOnceCancelled()
        {
            Users("13800000071");
            long company = ProgramFixture.Cloud.AddCompany("外包公司", "13800000071");
            ProgramFixture.SignIn("13800000071", "0071a", "jia71");
            // A blank name and empty fields are refused with message 32002001.
            Assert.Contains(Global.MsgLang["32002001"], ProgramFixture.WaitMessage(() => Out.JiaAddNewTask32002(" ", 1, 4, 1, "", 1, DateTime.Now, "", new List<HttpAttachlist>())));
            long orderid = Post("主板布线");
            // Searching the poster's list by a word from the name finds the order, while another
            // word finds nothing.
            Assert.Equal(orderid, Wait<HttpPublishOrderTaskList>(ViewCmd.JiaGetPublishOrderList32004_Result, () => Out.JiaGetPublishOrderList32004(1, 20, "主板")).list.Single().orderid);
            Assert.Empty(Wait<HttpPublishOrderTaskList>(ViewCmd.JiaGetPublishOrderList32004_Result, () => Out.JiaGetPublishOrderList32004(1, 20, "电源")).list);

            // The company is known from the sign-in, without its page: paying from it is refused
            // for its balance, not for membership.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => Global.GetCtr<CompanyMgrCtr>().currentCompany?.companyid == company, 5000));
            Assert.Contains(Global.MsgLang["32031001"], ProgramFixture.WaitMessage(() => Out.JiaPayOrderFromEnterprise32005(orderid, Global.GetCtr<CompanyMgrCtr>().currentCompany.companyid)));

            // The name, layer count and other terms are changed first, then the deadline and an
            // attachment. A single read then checks the result of all three calls.
            Wait<HttpModifyOrderInformation>(ViewCmd.JiaModifyOrderInformation32010_Result, () => Out.JiaModifyOrderInformation32010(orderid, "主板布线v2", "1", 6, 2, "六层板", 0, "", "", "", 0, 1));
            Wait<HttpModifyOrderTimeout>(ViewCmd.JiaModifyOrderTimeout32011_Result, () => Out.JiaModifyOrderTimeout32011(orderid, new DateTime(2027, 1, 1)));
            Wait<HttpJiaUploadAdditionalFile>(ViewCmd.JiaUploadAdditionalFile32043_Result, () => Out.JiaUploadAdditionalFile32043(orderid, new List<HttpAttachlist> { new HttpAttachlist { filename = "spec.pdf" } }));
            HttpOrderInfo order = Read(orderid);
            Assert.Equal(new object[] { "主板布线v2", 6, 2027, "spec.pdf" }, new object[] { order.ordername, order.pcblayer, order.expiretime.Year, order.attachlist.Single().filename });
            // The poster's related enterprises list only the company added above.
            Assert.Equal(company, Wait<HttpListEnterpriseInformation>(ViewCmd.JiaGetRelateEnterprise32003_Result, () => Out.JiaGetRelateEnterprise32003()).list.Single().companyid);

            // Deleting before cancelling is refused with 32000001. After the cancel the delete
            // succeeds, and an unfiltered list comes back empty.
            Assert.Contains(Global.MsgLang["32000001"], ProgramFixture.WaitMessage(() => Out.JiaDeleteOrder32008(orderid)));
            Wait<HttpCancelOrder>(ViewCmd.JiaCancelOrder32007_Result, () => Out.JiaCancelOrder32007(orderid));
            Wait<HttpDeleteOrder>(ViewCmd.JiaDeleteOrder32008_Result, () => Out.JiaDeleteOrder32008(orderid));
            Assert.Empty(Wait<HttpPublishOrderTaskList>(ViewCmd.JiaGetPublishOrderList32004_Result, () => Out.JiaGetPublishOrderList32004(1, 20, "")).list);
        }

        [Fact]
        public void Order_FoundAppliedForPricedChosen_PaymentRefused_DeliveredRejectedAcceptedAndRated()
        {
            Users("13800000073", "13800000074");
            long yi = ProgramFixture.Cloud.GetUser("13800000074").Id;
            ProgramFixture.SignIn("13800000073", "0073a", "jia73");
            long orderid = Post("电源板布线");

            ProgramFixture.SignIn("13800000074", "0074a", "yi74");
            // The contractor's skill is written and read back before applying.
            Wait<HttpWritePersonSkill>(ViewCmd.YiWritePersonSkill32013_Result, () => Out.YiWritePersonSkill32013(1, 8, "高速布线", "wx yi74"));
            Assert.Equal("高速布线", Wait<HttpGetPersonSkill>(ViewCmd.YiGetPersonSkill32014_Result, () => Out.YiGetPersonSkill32014()).skilldesc);
            Assert.Equal(orderid, Wait<HttpSearchOrderListFromKey>(ViewCmd.YiSearchOrderListFromKey32009_Result, () => Out.YiSearchOrderListFromKey32009(1, 20, "电源")).list.Single().orderid);
            // The application at 500 returns a request id, and that id is used to change the price
            // to 450.
            long rqsid = Wait<HttpApplyTaskFor>(ViewCmd.YiApplyTaskForJia32015_Result, () => Out.YiApplyTaskForJia32015(orderid, 1, 8, "高速布线", "wx", 500)).rqsid;
            Wait<HttpYiChangeOrderPrice>(ViewCmd.YiChangeOrderPrice32030_Result, () => Out.YiChangeOrderPrice32030(rqsid, orderid, 1, 8, "高速布线", "wx", 450));
            Assert.Equal(450, Wait<HttpYiGetOwnRequestList>(ViewCmd.YiGetOwnRequestList32018_Result, () => Out.YiGetOwnRequestList32018(1, 20)).list.Single().orderprice);

            ProgramFixture.SignIn("13800000073", "0073a", "jia73");
            // The poster sees the application from Yi's id and Yi's skill, then selects Yi.
            Assert.Equal(yi, Wait<HttpGetApplyTaskList>(ViewCmd.JiaGetApplyTaskList32016_Result, () => Out.JiaGetApplyTaskList32016(orderid)).list.Single().rqsuserid);
            Assert.Equal("高速布线", Wait<HttpJiaGetYiSkillInformation>(ViewCmd.JiaGetYiSkillInformation32028_Result, () => Out.JiaGetYiSkillInformation32028(orderid, yi)).skilldesc);
            Wait<HttpJiaSelectedYi>(ViewCmd.JiaSelectedYi32017_Result, () => Out.JiaSelectedYi32017(orderid, yi));
            // Paying by balance is refused. Only the text after the last colon and space is
            // compared, so any prefix on the message does not matter.
            Assert.Equal("余额不足！", ProgramFixture.WaitMessage(() => Out.JiaPayByBalance32031(orderid)).Split(new[] { ": " }, StringSplitOptions.None).Last());
            // The QR-code payment price is 450, the changed price rather than the first 500.
            Assert.Equal(450, Wait<HttpPayOrderFromQRCode>(ViewCmd.JiaPayOrderFromQRCode32006_Result, () => Out.JiaPayOrderFromQRCode32006(orderid, 1)).price);

            ProgramFixture.SignIn("13800000074", "0074a", "yi74");
            string gerber = ProgramFixture.TempFile("gerber.zip");
            File.WriteAllText(gerber, "gerber");
            // Yi's upload token takes the gerber file, and the stored address serves its text
            // back.
            var stored = View.BaseDialog.UploadWithToken(Wait<HttpFileCheckAndGetTokenResult>(ViewCmd.YiUploadTaskFile32020_Result, () => Out.YiUploadTaskFile32020("g2", ".zip")), gerber);
            Assert.Equal("gerber", new System.Net.WebClient().DownloadString(stored.pcburl));
            // The first delivery reports progress 100 with the file, and the poster's rejection
            // puts the order back in progress.
            Wait<HttpYiUploadOrderProgress>(ViewCmd.YiUploadOrderProgress32021_Result, () => Out.YiUploadOrderProgress32021(orderid, 100, new List<HttpAttachlist> { new HttpAttachlist { filename = "gerber.zip" } }));
            ProgramFixture.SignIn("13800000073", "0073a", "jia73");
            Wait<HttpJiaCheckFail>(ViewCmd.JiaCheckFail32032_Result, () => Out.JiaCheckFail32032(orderid, "丝印重叠"));
            Assert.Equal(CloudService.CloudServer.OrderInProgress, Read(orderid).state);
            ProgramFixture.SignIn("13800000074", "0074a", "yi74");
            // A second delivery, with no files, is accepted, which makes two entries in the upload
            // history.
            Wait<HttpYiUploadOrderProgress>(ViewCmd.YiUploadOrderProgress32021_Result, () => Out.YiUploadOrderProgress32021(orderid, 100, new List<HttpAttachlist>()));
            ProgramFixture.SignIn("13800000073", "0073a", "jia73");
            Wait<HttpJiaConfirmOrderCompletion>(ViewCmd.JiaConfirmOrderCompletion32022_Result, () => Out.JiaConfirmOrderCompletion32022(orderid));
            // The second score, 4, comes back as the review's quality stars.
            Wait<HttpJiaEvaluateYi>(ViewCmd.JiaEvaluateYi32023_Result, () => Out.JiaEvaluateYi32023(orderid, 5, 4, 5, "准时"));
            Assert.Equal(4, Wait<HttpJiaCheckYiHistoryReview>(ViewCmd.JiaCheckYiHistoryReview32024_Result, () => Out.JiaCheckYiHistoryReview32024(1, 20, yi)).list.Single().qualitystars);
            Assert.Equal(2, Wait<HttpGetUploadHistory>(ViewCmd.GetUploadHistory32040_Result, () => Out.GetUploadHistory32040(orderid)).list.Count);
            ProgramFixture.SignIn("13800000074", "0074a", "yi74");
            Wait<HttpYiEvaluateJia>(ViewCmd.YiEvaluateJia32025_Result, () => Out.YiEvaluateJia32025(orderid, 5, 5, 5, "需求清楚"));
        }

        [Fact]
        public void Cancelling_WithARefundRatio_IsRefusedWithdrawnThenAccepted()
        {
            Users("13800000075", "13800000076");
            long orderid = Contracted("13800000075", "13800000076", "射频板布线");
            // Jia asks to cancel with a refund ratio of 0.5, and Yi refuses.
            Wait<HttpJiaCancelOrder>(ViewCmd.JiaCancelOrder32033_Result, () => Out.JiaCancelOrder32033(orderid, "需求变更", 0.5f));
            ProgramFixture.SignIn("13800000076", "0076a", "yi76");
            Wait<HttpJiaCancelOrder>(ViewCmd.YiRefuseJiaCancelOrder32035_Result, () => Out.YiRefuseJiaCancelOrder32035(orderid));
            ProgramFixture.SignIn("13800000075", "0075a", "jia75");
            // The request is made again at 0.3 and withdrawn with the change call. A third request
            // at 0.3 is accepted, and the order then reads as cancelled.
            Wait<HttpJiaCancelOrder>(ViewCmd.JiaCancelOrder32033_Result, () => Out.JiaCancelOrder32033(orderid, "需求变更", 0.3f));
            Wait<HttpJiaCancelOrder>(ViewCmd.JiaChangeCancelOrder32036_Result, () => Out.JiaChangeCancelOrder32036(orderid));
            Wait<HttpJiaCancelOrder>(ViewCmd.JiaCancelOrder32033_Result, () => Out.JiaCancelOrder32033(orderid, "需求变更", 0.3f));
            ProgramFixture.SignIn("13800000076", "0076a", "yi76");
            Wait<HttpJiaCancelOrder>(ViewCmd.YiAcceptJiaCancelOrder32034_Result, () => Out.YiAcceptJiaCancelOrder32034(orderid));
            Assert.Equal(CloudService.CloudServer.OrderCancelled, Read(orderid).state);

            ProgramFixture.SignIn("13800000075", "0075a", "jia75");
            // A second, open order is applied for and the application withdrawn, after which it is
            // no longer in Yi's own request list.
            long open = Post("备用订单");
            ProgramFixture.SignIn("13800000076", "0076a", "yi76");
            Wait<HttpApplyTaskFor>(ViewCmd.YiApplyTaskForJia32015_Result, () => Out.YiApplyTaskForJia32015(open, 1, 4, "", "", 100));
            Wait<HttpYiCancelRequestTask>(ViewCmd.YiCancelRequestTask32019_Result, () => Out.YiCancelRequestTask32019(open));
            Assert.DoesNotContain(Wait<HttpYiGetOwnRequestList>(ViewCmd.YiGetOwnRequestList32018_Result, () => Out.YiGetOwnRequestList32018(1, 20)).list, a => a.orderid == open);
        }

        [Fact]
        public void OutSourcingPage_AFilePickedIsUploadedWithItsToken_SentWithTheOrder_AndFetchedByTheContractor()
        {
            Users("13800000079", "13800000080");
            ProgramFixture.SignIn("13800000079", "0079a", "yi79");
            string spec = ProgramFixture.TempFile("spec.txt");
            File.WriteAllText(spec, "six layers");
            long orderid;
            using (var page = new View.OutSourcingPage())
            {
                page.Show();
                // The third ListBox is the page's log, where a line starting with the uploaded
                // text appears once the picked file is up.
                var log = page.Controls.OfType<System.Windows.Forms.ListBox>().ElementAt(2);
                // PickFile supplies the spec file to the file pick that the click starts.
                ProgramFixture.PickFile(spec, () => ProgramFixture.Click(page, "上传令牌"));
                Assert.True(ProgramFixture.Until(() => log.Items.Cast<string>().Any(l => l.StartsWith("已上传"))));
                // The second TextBox takes the order name. Clicking publish returns the new order
                // id through the add-task result.
                page.Controls.OfType<System.Windows.Forms.TextBox>().ElementAt(1).Text = "附件订单";
                orderid = Wait<HttpAddTaskInfo>(ViewCmd.JiaAddNewTask32002_Result, () => ProgramFixture.Click(page, "发布订单")).orderid;
            }
            // Signed in as the other user, the order shows the spec file as its only attachment,
            // and its address serves the file's text.
            ProgramFixture.SignIn("13800000080", "0080a", "yi80");
            HttpAttachlist attached = Read(orderid).attachlist.Single();
            Assert.Equal("spec.txt", attached.filename);
            Assert.Equal("six layers", new System.Net.WebClient().DownloadString(attached.attachurl));
        }

        [Fact]
        public void Wallet_IsEmpty_IdentityAndBankCardAreKept_NothingPaysOut()
        {
            Users("13800000077");
            ProgramFixture.SignIn("13800000077", "0077a", "yi77");
            // Signing the platform fails with 32029001 before the identity and bank card steps,
            // and the same call succeeds after them.
            Assert.Contains(Global.MsgLang["32029001"], ProgramFixture.WaitMessage(() => Out.SignPlatform32029(new IDcardfront(), new IDcardback())));
            // A three-digit identity number is refused with 32037001, while the full-length one
            // below is accepted.
            Assert.Contains(Global.MsgLang["32037001"], ProgramFixture.WaitMessage(() => Out.RealNameAuthentication32037("123", "王五")));
            Wait<HttpRealNameAuthentication>(ViewCmd.RealNameAuthentication32037_Result, () => Out.RealNameAuthentication32037("110101199001011234", "王五"));
            // A four-digit card number is refused by the bank-name query, and a full card number
            // is then added.
            Assert.Contains("请输入正确的银行卡号", ProgramFixture.WaitMessage(() => Out.QueryBankName32039("9999")));
            Wait<HttpAddBankCard>(ViewCmd.AddBankCard32038_Result, () => Out.AddBankCard32038("6225881234567890", "招商银行"));
            // Before signing, withdrawal fails on the signing. After signing it fails on the
            // balance, so nothing is paid out either way.
            Assert.Contains("签约失败", ProgramFixture.WaitMessage(() => Out.Withdrawal32041(10, "6225881234567890")));
            Wait<HttpSignPlatform>(ViewCmd.SignPlatform32029_Result, () => Out.SignPlatform32029(new IDcardfront(), new IDcardback()));
            Assert.Contains("余额不足", ProgramFixture.WaitMessage(() => Out.Withdrawal32041(10, "6225881234567890")));
        }
    }
}
