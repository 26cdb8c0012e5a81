/*
 * Drives the resource market from one dialog. Each button sends a numbered request through
 * MarketCtl, and each reply arrives at a matching listener that either fills the shared list or
 * writes a line to label_msg. Publishing takes two round trips: the publish button stores the
 * picked file in uploadFile and asks for a temporary token, then the token reply runs Publish,
 * which uploads the file and sends the resource record. Paying needs a price reply first, because
 * the order number it sends comes from the stored price.
 */
using EDA_Frame.Oss;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// The market: publishing a resource for sale, the bought, market and my uploaded resources,
    /// a resource's price and paying for it, fetching its file for the EDA tool, the web shop.
    /// </summary>
    public partial class MarketPage : BaseDialog
    {
        public MarketPage()
        {
            InitializeComponent();
        }

        private MarketCtl Ctrl => Global.GetCtr<MarketCtl>();
        /// <summary>
        /// This is null when nothing is selected, so the price, pay and fetch handlers test it
        /// before use.
        /// </summary>
        private ResourceFileInfo SelResource => list_resources.SelectedItem as ResourceFileInfo;
        /// <summary>
        /// Holds the last price reply, or null when that reply carried an error code; the pay
        /// button does nothing until it is set.
        /// </summary>
        private HttpPriceOrder price;
        /// <summary>
        /// Holds the file picked for publishing from the token request until its reply, and is
        /// cleared once Publish uses it.
        /// </summary>
        private string uploadFile;

        public override void OpenView()
        {
            ShowMember(list_resources, "resname");
        }

        private void Say(string text)
        {
            label_msg.Text = text;
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.GetServerParam10002_Result, args => Say("参数: " + ((serverParam)args[0]).Info));
            Listen(ViewCmd.GetTempToken14001_Result, args => Publish((HttpFileCheckAndGetTokenResult)args[0]));
            Listen(ViewCmd.UploadResource14002_Result, args => Say("已发布，资源号 " + ((HttpUploadResourceResult)args[0]).resid));
            Listen(ViewCmd.GetBuyedResource14003_Result, args => Show((List<ResourceFileInfo>)args[0]));
            Listen(ViewCmd.GetMarketResouce14004_Result, args => Show((List<ResourceFileInfo>)args[0]));
            Listen(ViewCmd.GetUploadResource14005_Result, args => Show((List<ResourceFileInfo>)args[0]));
            Listen(ViewCmd.GetPriceFromID14007_Result, args =>
            {
                price = args[0] as HttpPriceOrder;
                // Worked example: a balance of 20 with prices of 3 for 1 month and 30 for 12
                // months gives "余额 ¥20  1个月 ¥3  12个月 ¥30".
                Say(price == null ? Global.MsgLang[args[1].ToString()] : "余额 ¥" + price.balance + "  " + string.Join("  ", price.sellpricelist.Select(p => p.Months + "个月 ¥" + p.Sellprice)));
            });
            // The second argument is the result code: 0 means paid, and any other code is looked
            // up in MsgLang.
            Listen(ViewCmd.BalanceToPay14008_Result, args => Say((int)args[1] == 0 ? "已支付" : Global.MsgLang[args[1].ToString()]));
            Listen(ViewCmd.GetJumpWebPage14009_Result, args => Say("网店: " + ((jumpWebPage)args[0]).url));
        }

        private void Show(List<ResourceFileInfo> list)
        {
            // The list is cleared and then refilled, so the bought, market and uploaded replies
            // replace one another and it shows whichever came last.
            list_resources.Items.Clear();
            list_resources.Items.AddRange(list.ToArray());
        }

        /// <summary>
        /// Stores the chosen file, compressed under a key of its own, then publishes it.
        /// </summary>
        private void Publish(HttpFileCheckAndGetTokenResult token)
        {
            // A token reply with no pending file, such as a second reply for the same pick, is
            // ignored.
            if (uploadFile == null)
            {
                return;
            }
            // Format "N" gives 32 hex digits without hyphens, so each upload gets a fresh storage
            // key.
            string key = Guid.NewGuid().ToString("N");
            OssUploadFileInfo file = UploadWithToken(token, uploadFile, key);
            // TryParse leaves 0 when a box is empty or not a number, e.g. "abc" becomes a price of
            // 0.
            double.TryParse(text_price.Text, out double sellprice);
            double.TryParse(text_minprice.Text, out double minprice);
            // The filelist initializer without "new" calls Add on the object's existing list
            // rather than assigning a new one.
            Ctrl.UploadResource14002(new UploadMarketResourceInfo
            {
                resname = text_name.Text.Trim(),
                resdesc = text_desc.Text.Trim(),
                sellprice = sellprice,
                minsellprice = minprice,
                isdsn = 1,
                filelist = { new UploadMarketFile { filename = Path.GetFileName(uploadFile), fileurl = file.pcburl, filesize = file.pcbsize, filemd5 = file.pcbmd5, filekey = file.filekey, filetype = 2, sortorder = 1 } }
            });
            // Cleared so a later token reply cannot publish the same file twice.
            uploadFile = null;
        }

        private void btn_param_Click(object sender, EventArgs e) => Ctrl.GetServerParam10002(text_name.Text.Trim());
        private void btn_bought_Click(object sender, EventArgs e) => Ctrl.GetBuyedResource14003();
        private void btn_market_Click(object sender, EventArgs e) => Ctrl.GetMarketResouce14004(1, 50, text_name.Text.Trim());
        private void btn_mine_Click(object sender, EventArgs e) => Ctrl.GetUploadResource14005();
        private void btn_price_Click(object sender, EventArgs e) { if (SelResource != null) Ctrl.GetPriceFromID14007(SelResource.resid); }
        /// <summary>
        /// Sends the order number from the most recent price reply.
        /// </summary>
        private void btn_pay_Click(object sender, EventArgs e) { if (SelResource != null && price != null) Ctrl.BalanceToPay14008(SelResource.resid, 1, price.ordernumber); }
        private void btn_fetch_Click(object sender, EventArgs e) { if (SelResource != null) Ctrl.GetResourceFileFromID14006(SelResource.resid); }
        private void btn_shop_Click(object sender, EventArgs e) => Ctrl.GetJumpWebPage14009(text_name.Text.Trim());

        private void btn_publish_Click(object sender, EventArgs e)
        {
            uploadFile = PickFile();
            // When PickFile returns null, no token is requested and nothing is published.
            if (uploadFile != null)
            {
                Ctrl.GetTempToken14001();
            }
        }
    }
}
