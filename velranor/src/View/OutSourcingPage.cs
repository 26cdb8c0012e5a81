/*
 * Builds one button per outsourcing request from a table of label and action pairs. Each action
 * reads the current selections and inputs at click time and calls the matching controller method.
 * Replies come back through Show for every command whose name matches the 320xx result pattern.
 * Show refills the order or applicant list when the reply is a list, and logs every reply as JSON.
 * When a file was picked before a token was requested, Show uploads that file and queues it until
 * the next request that sends attachments takes it.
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
    /// Outsourcing: posting and managing orders (Jia), finding and doing them (Yi), paying,
    /// delivering, cancelling, rating, and the wallet and identity. Every reply is listed.
    /// </summary>
    public partial class OutSourcingPage : BaseDialog
    {
        public OutSourcingPage()
        {
            InitializeComponent();
            var ctrl = Global.GetCtr<OurSourcingCtr>();
            // The list keeps its order, so the buttons appear in the panel in this order.
            var actions = new List<KeyValuePair<string, Action>>
            {
                Act("上传令牌", () => { if ((attachFile = PickFile()) != null) ctrl.VerifyAndGetTempToken32001(Guid.NewGuid().ToString("N"), Path.GetExtension(attachFile)); }),
                Act("发布订单", () => ctrl.JiaAddNewTask32002(text_name.Text.Trim(), Type, Layer, 1, text_desc.Text.Trim(), 1, DateTime.Now.AddDays(30), text_connect.Text.Trim(), Taken(attachments))),
                Act("关联企业", () => ctrl.JiaGetRelateEnterprise32003()),
                Act("我的订单", () => ctrl.JiaGetPublishOrderList32004(1, 20, text_key.Text.Trim())),
                Act("企业支付", () => ctrl.JiaPayOrderFromEnterprise32005(OrderId, Global.GetCtr<CompanyMgrCtr>().currentCompany?.companyid ?? -1)),
                Act("扫码支付", () => ctrl.JiaPayOrderFromQRCode32006(OrderId, 1)),
                Act("取消订单", () => ctrl.JiaCancelOrder32007(OrderId)),
                Act("删除订单", () => ctrl.JiaDeleteOrder32008(OrderId)),
                Act("搜索订单", () => ctrl.YiSearchOrderListFromKey32009(1, 20, text_key.Text.Trim())),
                Act("修改订单", () => ctrl.JiaModifyOrderInformation32010(OrderId, text_name.Text.Trim(), Type.ToString(), Layer, 1, text_desc.Text.Trim(), 0, string.Empty, string.Empty, string.Empty, 0, 1)),
                Act("延期", () => ctrl.JiaModifyOrderTimeout32011(OrderId, DateTime.Now.AddDays(60))),
                Act("订单详情", () => ctrl.JiaGetOrderInformation32012(OrderId, string.Empty)),
                Act("写技能", () => ctrl.YiWritePersonSkill32013(Type, Layer, text_desc.Text.Trim(), text_connect.Text.Trim())),
                Act("我的技能", () => ctrl.YiGetPersonSkill32014()),
                Act("申请接单", () => ctrl.YiApplyTaskForJia32015(OrderId, Type, Layer, text_desc.Text.Trim(), text_connect.Text.Trim(), Price)),
                Act("申请列表", () => ctrl.JiaGetApplyTaskList32016(OrderId)),
                Act("选择承接者", () => ctrl.JiaSelectedYi32017(OrderId, UserId)),
                Act("我的申请", () => ctrl.YiGetOwnRequestList32018(1, 20)),
                Act("撤回申请", () => ctrl.YiCancelRequestTask32019(OrderId)),
                Act("交付令牌", () => { if ((attachFile = PickFile()) != null) ctrl.YiUploadTaskFile32020(Guid.NewGuid().ToString("N"), Path.GetExtension(attachFile)); }),
                Act("上传进度", () => ctrl.YiUploadOrderProgress32021(OrderId, (double)num_progress.Value, Taken(delivery))),
                Act("确认完成", () => ctrl.JiaConfirmOrderCompletion32022(OrderId)),
                Act("评价承接者", () => ctrl.JiaEvaluateYi32023(OrderId, (float)num_speed.Value, (float)num_quality.Value, (float)num_adapt.Value, text_desc.Text.Trim())),
                Act("历史评价", () => ctrl.JiaCheckYiHistoryReview32024(1, 20, UserId)),
                Act("评价发布者", () => ctrl.YiEvaluateJia32025(OrderId, (float)num_speed.Value, (float)num_quality.Value, (float)num_adapt.Value, text_desc.Text.Trim())),
                Act("余额", () => ctrl.UserChecksAccountBalance32026()),
                Act("账单", () => ctrl.UserChecksBillRecord32027(1, 20, 0)),
                Act("承接者技能", () => ctrl.JiaGetYiSkillInformation32028(OrderId, UserId)),
                Act("签约", () => ctrl.SignPlatform32029(new IDcardfront(), new IDcardback())),
                Act("改价", () => ctrl.YiChangeOrderPrice32030(RequestId, OrderId, Type, Layer, text_desc.Text.Trim(), text_connect.Text.Trim(), Price)),
                Act("余额支付", () => ctrl.JiaPayByBalance32031(OrderId)),
                Act("验收不通过", () => ctrl.JiaCheckFail32032(OrderId, text_reason.Text.Trim())),
                Act("申请取消", () => ctrl.JiaCancelOrder32033(OrderId, text_reason.Text.Trim(), Price)),
                Act("同意取消", () => ctrl.YiAcceptJiaCancelOrder32034(OrderId)),
                Act("拒绝取消", () => ctrl.YiRefuseJiaCancelOrder32035(OrderId)),
                Act("撤销取消", () => ctrl.JiaChangeCancelOrder32036(OrderId)),
                Act("实名认证", () => ctrl.RealNameAuthentication32037(text_key.Text.Trim(), text_name.Text.Trim())),
                Act("绑定银行卡", () => ctrl.AddBankCard32038(text_key.Text.Trim(), text_reason.Text.Trim())),
                Act("查银行", () => ctrl.QueryBankName32039(text_key.Text.Trim())),
                Act("进度记录", () => ctrl.GetUploadHistory32040(OrderId)),
                Act("提现", () => ctrl.Withdrawal32041(Price, text_key.Text.Trim())),
                Act("再次认证", () => ctrl.RealNameAuthentication32042(text_key.Text.Trim(), text_name.Text.Trim())),
                Act("补充文件", () => ctrl.JiaUploadAdditionalFile32043(OrderId, Taken(attachments)))
            };
            // Since C# 5 each iteration gets its own action variable, so every button's closure
            // calls its own entry.
            foreach (var action in actions)
            {
                var button = new Button { Text = action.Key, Width = 82 };
                // The handler ignores sender and event arguments; everything it needs is read by
                // the action when it runs.
                button.Click += (s, e) => action.Value();
                panel_actions.Controls.Add(button);
            }
        }

        private static KeyValuePair<string, Action> Act(string name, Action action)
        {
            return new KeyValuePair<string, Action>(name, action);
        }

        /// <summary>
        /// A selected order in the list takes precedence over the typed id. With nothing selected,
        /// a text of " 1024 " gives 1024, while text that does not parse, such as "abc", gives -1.
        /// </summary>
        private long OrderId => (list_orders.SelectedItem as HttpOrderInfo)?.orderid ?? (long.TryParse(text_orderid.Text.Trim(), out long id) ? id : -1);
        /// <summary>
        /// This is -1 when nothing is selected or when the selected item is not an
        /// HttpApplyTaskInfo. The own-requests reply fills the same list box.
        /// </summary>
        private long UserId => (list_applies.SelectedItem as HttpApplyTaskInfo)?.rqsuserid ?? -1;
        private long RequestId => (list_applies.SelectedItem as HttpApplyTaskInfo)?.rqsid ?? -1;
        /// <summary>
        /// float.TryParse without a culture argument uses the current culture. Input that does not
        /// parse becomes 0.
        /// </summary>
        private float Price => float.TryParse(text_price.Text.Trim(), out float price) ? price : 0;
        /// <summary>
        /// Casting the up-down control's decimal Value to int drops any fraction toward zero.
        /// </summary>
        private int Type => (int)num_type.Value;
        private int Layer => (int)num_layer.Value;

        /// <summary>
        /// The file picked for the upload token asked for; the files uploaded for the next order or
        /// extra-files request, and for the next delivery.
        /// </summary>
        private string attachFile;
        /// <summary>
        /// The publish-order and additional-file requests take this queue; the progress upload
        /// takes the delivery queue below.
        /// </summary>
        private readonly List<HttpAttachlist> attachments = new List<HttpAttachlist>();
        private readonly List<HttpAttachlist> delivery = new List<HttpAttachlist>();

        /// <summary>
        /// The files waiting, handed to one request.
        /// </summary>
        private static List<HttpAttachlist> Taken(List<HttpAttachlist> files)
        {
            // The list is copied before it is cleared, so the request keeps its files while the
            // queue starts empty. Whatever the request's outcome, those files are not sent again.
            List<HttpAttachlist> taken = files.ToList();
            files.Clear();
            return taken;
        }

        /// <summary>
        /// Uploads the picked file with the token that came for it, for the request that sends it.
        /// </summary>
        private void Attach(HttpFileCheckAndGetTokenResult token, List<HttpAttachlist> files)
        {
            // The result of UploadWithToken is read only through its fields. A negative pcbsize is
            // treated as a failed upload.
            OssUploadFileInfo file = UploadWithToken(token, attachFile);
            // A zero-byte file counts as uploaded and is queued.
            if (file.pcbsize >= 0)
            {
                files.Add(new HttpAttachlist { attachid = token.attachid, filename = Path.GetFileName(attachFile), attachurl = file.pcburl, md5 = file.pcbmd5, filekey = file.filekey, size = file.pcbsize });
            }
            // New lines go in at index 0, so the log reads newest first, as in Show.
            list_log.Items.Insert(0, (file.pcbsize >= 0 ? "已上传 " : "上传失败 ") + file.pcburl);
            // Clearing the pick means a later token reply, with no new file chosen, uploads
            // nothing, because Show requires attachFile to be set.
            attachFile = null;
        }

        public override void OpenView()
        {
            ShowMember(list_orders, "ordername");
            ShowMember(list_applies, "nickname");
        }

        public override void RegisterListen()
        {
            // The regex keeps names made of one of the listed prefixes, then letters, then 320 and
            // two digits, then _Result. GetUploadHistory32040_Result matches through its GetUpload
            // prefix. GetUploadTempToken13002_Result does not match, because 13002 is not a 320xx
            // number.
            foreach (ViewCmd cmd in Enum.GetValues(typeof(ViewCmd)).Cast<ViewCmd>().Where(c => c.ToString().EndsWith("_Result") && System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), @"^(Jia|Yi|User|Add|Query|Real|Sign|Withdrawal|GetUpload|VerifyAndGetTempToken)[A-Za-z]*320\d\d_Result$")))
            {
                // Only args[0] is passed on as the reply; any further arguments are ignored here.
                Listen(cmd, args => Show(cmd, args[0]));
            }
        }

        private void Show(ViewCmd cmd, object reply)
        {
            // Both the applicant list and the own-request list refill list_applies, so whichever
            // reply came last decides what it shows.
            if (reply is HttpOrderList orders)
            {
                list_orders.Items.Clear();
                list_orders.Items.AddRange(orders.list.ToArray());
            }
            else if (reply is HttpGetApplyTaskList applies)
            {
                list_applies.Items.Clear();
                list_applies.Items.AddRange(applies.list.ToArray());
            }
            else if (reply is HttpYiGetOwnRequestList own)
            {
                list_applies.Items.Clear();
                list_applies.Items.AddRange(own.list.ToArray());
            }
            // The log line drops the _Result suffix, giving for example
            // "JiaGetPublishOrderList32004: {...}" with the reply as JSON.
            list_log.Items.Insert(0, cmd.ToString().Replace("_Result", string.Empty) + ": " + JsonHelper.ToJSON(reply));
            // A token reply uploads the pending file only if one was picked. The 32001 token
            // queues the file into attachments; any other command carrying such a token queues it
            // into delivery.
            if (reply is HttpFileCheckAndGetTokenResult token && attachFile != null)
            {
                Attach(token, cmd == ViewCmd.VerifyAndGetTempToken32001_Result ? attachments : delivery);
            }
        }
    }
}
