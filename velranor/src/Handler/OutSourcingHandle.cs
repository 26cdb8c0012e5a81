/*
 * Turns server responses for the outsourcing commands into typed models and hands them to the
 * outsourcing controller. InitHandler pairs each command constant of HttpOutSourcingModuleCmd with
 * a private callback through the inherited RegisterHandler. Each callback receives a raw payload,
 * a result code and a key id, and does the same two steps: it turns the payload into text with
 * ToString and parses it with JsonHelper.FromJSON into the model for that command. It then passes
 * the model, with resultCode and keyId unchanged, to the matching _Result method of
 * OurSourcingCtr. The handler keeps no state of its own.
 */
using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// The class has no fields, and all routing lives in the table built by InitHandler. Supporting
    /// another command takes one more RegisterHandler line plus one callback with the same (object,
    /// int, string) shape.
    /// </summary>
    class OutSourcingHandle:BaseHandler
    {
        /// <summary>
        /// Fills the command-to-callback table for this handler through the BaseHandler override.
        /// The number suffix of every callback matches the suffix of its command constant and of
        /// the controller method it calls. For example, JiaAddNewTask32002 is registered for
        /// HttpOutSourcingModuleCmd.JiaAddNewTask32002 and forwards to JiaAddNewTask32002_Result,
        /// so a wrong pairing shows up as differing numbers.
        /// </summary>
        public override void InitHandler()
        {
            // The token-check response is parsed into HttpFileCheckAndGetTokenResult.
            // YiUploadTaskFile32020 reuses the same model, so a change to that class affects both
            // commands.
            RegisterHandler(HttpOutSourcingModuleCmd.VerifyAndGetTempToken32001, VerifyAndGetTempToken32001);//获取验证文件名是否可上传并获取临时令牌（个人版） 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaAddNewTask32002, JiaAddNewTask32002);//发布任务 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaGetRelateEnterprise32003, JiaGetRelateEnterprise32003);//获取关联企业列表 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaGetPublishOrderList32004, JiaGetPublishOrderList32004);//甲获取发布的任务列表 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaPayOrderFromEnterprise32005, JiaPayOrderFromEnterprise32005);//甲请求生成付款订单_企业账户余额支付 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaPayOrderFromQRCode32006, JiaPayOrderFromQRCode32006);//甲请求生成付款订单-支付宝（QR Code）命令号
            // There are two separate cancel entries. This one parses HttpCancelOrder and calls
            // JiaCancelOrder32007_Result, while JiaCancelOrder32033 parses HttpJiaCancelOrder and
            // calls JiaCancelOrder32033_Result. The names differ only in the number.
            RegisterHandler(HttpOutSourcingModuleCmd.JiaCancelOrder32007, JiaCancelOrder32007);//甲方订单撤销 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaDeleteOrder32008, JiaDeleteOrder32008);//甲删除订单 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.YiSearchOrderListFromKey32009, YiSearchOrderListFromKey32009);//乙方根据关键字搜寻订单 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaModifyOrderInformation32010, JiaModifyOrderInformation32010);//甲卡发修改任务消息 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaModifyOrderTimeout32011, JiaModifyOrderTimeout32011);//甲修改订单超时时间 命令号
            RegisterHandler(HttpOutSourcingModuleCmd.JiaGetOrderInformation32012, JiaGetOrderInformation32012);//正在进行的时候获取订单详细信息
            RegisterHandler(HttpOutSourcingModuleCmd.YiWritePersonSkill32013, YiWritePersonSkill32013);//乙方获取专业技能和提醒设置
            RegisterHandler(HttpOutSourcingModuleCmd.YiGetPersonSkill32014, YiGetPersonSkill32014);//乙方获取专业技能
            RegisterHandler(HttpOutSourcingModuleCmd.YiApplyTaskForJia32015, YiApplyTaskForJia32015);//乙申请接任务
            RegisterHandler(HttpOutSourcingModuleCmd.JiaGetApplyTaskList32016, JiaGetApplyTaskList32016);//甲获取申请的任务列表
            RegisterHandler(HttpOutSourcingModuleCmd.JiaSelectedYi32017, JiaSelectedYi32017);//甲方选择指定的乙方
            RegisterHandler(HttpOutSourcingModuleCmd.YiGetOwnRequestList32018, YiGetOwnRequestList32018);//乙获取自已申请的任务列表
            RegisterHandler(HttpOutSourcingModuleCmd.YiCancelRequestTask32019, YiCancelRequestTask32019);//乙方放弃请求该任务
            RegisterHandler(HttpOutSourcingModuleCmd.YiUploadTaskFile32020, YiUploadTaskFile32020);//乙方上传任务文件
            RegisterHandler(HttpOutSourcingModuleCmd.YiUploadOrderProgress32021, YiUploadOrderProgress32021);//乙方推送订单进度
            RegisterHandler(HttpOutSourcingModuleCmd.JiaConfirmOrderCompletion32022, JiaConfirmOrderCompletion32022);//甲方确认订单完成
            RegisterHandler(HttpOutSourcingModuleCmd.JiaEvaluateYi32023, JiaEvaluateYi32023);//甲方发布评价乙方The
            RegisterHandler(HttpOutSourcingModuleCmd.JiaCheckYiHistoryReview32024, JiaCheckYiHistoryReview32024);//甲方查看该乙方近期被评价状况
            RegisterHandler(HttpOutSourcingModuleCmd.YiEvaluateJia32025, YiEvaluateJia32025);//乙方发布评价甲方The
            RegisterHandler(HttpOutSourcingModuleCmd.UserChecksAccountBalance32026, UserChecksAccountBalance32026);//账户余额查询（个人版）
            RegisterHandler(HttpOutSourcingModuleCmd.UserChecksBillRecord32027, UserChecksBillRecord32027);//查看账单记录（个人版）
            RegisterHandler(HttpOutSourcingModuleCmd.JiaGetYiSkillInformation32028, JiaGetYiSkillInformation32028);//甲获取乙技能信息
            RegisterHandler(HttpOutSourcingModuleCmd.SignPlatform32029, SignPlatform32029);//签署平台协议
            RegisterHandler(HttpOutSourcingModuleCmd.YiChangeOrderPrice32030, YiChangeOrderPrice32030);//乙方修改订单金额
            RegisterHandler(HttpOutSourcingModuleCmd.JiaPayByBalance32031, JiaPayByBalance32031);//甲请求支付-余额支付
            RegisterHandler(HttpOutSourcingModuleCmd.JiaCheckFail32032, JiaCheckFail32032);//甲方确认失败
            // Commands 32033 through 32036 all parse their payload into HttpJiaCancelOrder. They
            // differ only in which controller method receives the model.
            RegisterHandler(HttpOutSourcingModuleCmd.JiaCancelOrder32033, JiaCancelOrder32033);//甲取消订单
            RegisterHandler(HttpOutSourcingModuleCmd.YiAcceptJiaCancelOrder32034, YiAcceptJiaCancelOrder32034);//乙接受甲方取消订单
            RegisterHandler(HttpOutSourcingModuleCmd.YiRefuseJiaCancelOrder32035, YiRefuseJiaCancelOrder32035);//乙拒绝甲方取消订单
            RegisterHandler(HttpOutSourcingModuleCmd.JiaChangeCancelOrder32036, JiaChangeCancelOrder32036);//甲修改取消订单的信息
            // Both real-name authentication commands, 32037 and 32042, parse into
            // HttpRealNameAuthentication but go to distinct controller methods.
            RegisterHandler(HttpOutSourcingModuleCmd.RealNameAuthentication32037, RealNameAuthentication32037);//接口名称 个人实名认证 个人获取验证文件名是否可上传并获取临时令牌的流程命令号命令号
            RegisterHandler(HttpOutSourcingModuleCmd.AddBankCard32038, AddBankCard32038);//添加银行卡功能
            RegisterHandler(HttpOutSourcingModuleCmd.QueryBankName32039, QueryBankName32039);//查询银行名称信息
            RegisterHandler(HttpOutSourcingModuleCmd.GetUploadHistory32040, GetUploadHistory32040);//请求个人最近 2 个月
            RegisterHandler(HttpOutSourcingModuleCmd.Withdrawal32041, Withdrawal32041);//个人账户，int  提现请求申请
            RegisterHandler(HttpOutSourcingModuleCmd.RealNameAuthentication32042, RealNameAuthentication32042);//个人实名认证 选择版面
            RegisterHandler(HttpOutSourcingModuleCmd.JiaUploadAdditionalFile32043, JiaUploadAdditionalFile32043);
        }

        /// <summary>
        /// Like every callback in this class, it calls ToString on the payload before parsing, so o
        /// must not be null and its string form must be the JSON text of the response. A null o
        /// raises NullReferenceException before the controller is reached.
        /// </summary>
        void VerifyAndGetTempToken32001(object o, int resultCode, string keyId)//获取验证文件名是否可上传并获取临时令牌（个人版） 命令号
        {
            HttpFileCheckAndGetTokenResult task = JsonHelper.FromJSON<HttpFileCheckAndGetTokenResult>(o.ToString());
            // The controller is looked up through Global.GetCtr on every call instead of being
            // held in a field. The model therefore goes to whatever OurSourcingCtr instance Global
            // returns at that moment.
            Global.GetCtr<OurSourcingCtr>().VerifyAndGetTempToken32001_Result(task, resultCode, keyId);
        }
        void JiaAddNewTask32002(object o, int resultCode, string keyId)//发布任务 命令号
        {
            // The body is parsed whatever resultCode says, since nothing here checks it. Deciding
            // whether publishing succeeded is left entirely to JiaAddNewTask32002_Result, which
            // gets resultCode and keyId exactly as received.
            HttpAddTaskInfo task = JsonHelper.FromJSON<HttpAddTaskInfo>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaAddNewTask32002_Result(task, resultCode, keyId);
        }
        void JiaGetRelateEnterprise32003(object o, int resultCode, string keyId)//获取关联企业列表 命令号
        {
            HttpListEnterpriseInformation task = JsonHelper.FromJSON<HttpListEnterpriseInformation>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaGetRelateEnterprise32003_Result(task, resultCode, keyId);
        }
        void JiaGetPublishOrderList32004(object o, int resultCode, string keyId)//甲获取发布的任务列表 命令号
        {
            HttpPublishOrderTaskList task = JsonHelper.FromJSON<HttpPublishOrderTaskList>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaGetPublishOrderList32004_Result(task, resultCode, keyId);
        }
        void JiaPayOrderFromEnterprise32005(object o, int resultCode, string keyId)//甲请求生成付款订单_企业账户余额支付 命令号
        {
            // The enterprise-balance payment response and the QR-code payment response below use
            // different models, HttpPayOrderFromEnterprise and HttpPayOrderFromQRCode, and
            // different controller methods.
            HttpPayOrderFromEnterprise task = JsonHelper.FromJSON<HttpPayOrderFromEnterprise>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaPayOrderFromEnterprise32005_Result(task, resultCode, keyId);
        }
        void JiaPayOrderFromQRCode32006(object o, int resultCode, string keyId)//甲请求生成付款订单-支付宝（QR Code）命令号
        {
            HttpPayOrderFromQRCode task = JsonHelper.FromJSON<HttpPayOrderFromQRCode>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaPayOrderFromQRCode32006_Result(task, resultCode, keyId);
        }
        void JiaCancelOrder32007(object o, int resultCode, string keyId)//甲方订单撤销 命令号
        {
            HttpCancelOrder task = JsonHelper.FromJSON<HttpCancelOrder>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaCancelOrder32007_Result(task, resultCode, keyId);
        }
        void JiaDeleteOrder32008(object o, int resultCode, string keyId)//甲删除订单 命令号
        {
            HttpDeleteOrder task = JsonHelper.FromJSON<HttpDeleteOrder>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaDeleteOrder32008_Result(task, resultCode, keyId);
        }

        void YiSearchOrderListFromKey32009(object o, int resultCode, string keyId)//乙方根据关键字搜寻订单 命令号
        {
            // The search response is parsed into HttpSearchOrderListFromKey and forwarded
            // unchanged; any paging or filtering of the result list is not done in this handler.
            HttpSearchOrderListFromKey task = JsonHelper.FromJSON<HttpSearchOrderListFromKey>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiSearchOrderListFromKey32009_Result(task, resultCode, keyId);
        }
        void JiaModifyOrderInformation32010(object o, int resultCode, string keyId)//甲卡发修改任务消息 命令号
        {
            HttpModifyOrderInformation task = JsonHelper.FromJSON<HttpModifyOrderInformation>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaModifyOrderInformation32010_Result(task, resultCode, keyId);
        }
        void JiaModifyOrderTimeout32011(object o, int resultCode, string keyId)//甲修改订单超时时间 命令号
        {
            HttpModifyOrderTimeout task = JsonHelper.FromJSON<HttpModifyOrderTimeout>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaModifyOrderTimeout32011_Result(task, resultCode, keyId);
        }
        void JiaGetOrderInformation32012(object o, int resultCode, string keyId)//正在进行的时候获取订单详细信息
        {
            HttpGetOrderInformation task = JsonHelper.FromJSON<HttpGetOrderInformation>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaGetOrderInformation32012_Result(task, resultCode, keyId);
        }

        void YiWritePersonSkill32013(object o, int resultCode, string keyId)//乙方获取专业技能和提醒设置
        {
            // The model type here is HttpWritePersonSkill, while YiGetPersonSkill32014 below uses
            // HttpGetPersonSkill. The two skill commands do not share a payload class.
            HttpWritePersonSkill task = JsonHelper.FromJSON<HttpWritePersonSkill>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiWritePersonSkill32013_Result(task, resultCode, keyId);
        }
        void YiGetPersonSkill32014(object o, int resultCode, string keyId)//乙方获取专业技能
        {
            HttpGetPersonSkill task = JsonHelper.FromJSON<HttpGetPersonSkill>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiGetPersonSkill32014_Result(task, resultCode, keyId);
        }
        void YiApplyTaskForJia32015(object o, int resultCode, string keyId)//乙申请接任务
        {
            HttpApplyTaskFor task = JsonHelper.FromJSON<HttpApplyTaskFor>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiApplyTaskForJia32015_Result(task, resultCode, keyId);
        }
        void JiaGetApplyTaskList32016(object o, int resultCode, string keyId)//甲获取申请的任务列表
        {
            HttpGetApplyTaskList task = JsonHelper.FromJSON<HttpGetApplyTaskList>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaGetApplyTaskList32016_Result(task, resultCode, keyId);
        }

        void JiaSelectedYi32017(object o, int resultCode, string keyId)//甲方选择指定的乙方
        {
            HttpJiaSelectedYi task = JsonHelper.FromJSON<HttpJiaSelectedYi>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaSelectedYi32017_Result(task, resultCode, keyId);
        }

        void YiGetOwnRequestList32018(object o, int resultCode, string keyId)//乙获取自已申请的任务列表
        {
            HttpYiGetOwnRequestList task = JsonHelper.FromJSON<HttpYiGetOwnRequestList>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiGetOwnRequestList32018_Result(task, resultCode, keyId);
        }

        void YiCancelRequestTask32019(object o, int resultCode, string keyId)//乙方放弃请求该任务
        {
            HttpYiCancelRequestTask task = JsonHelper.FromJSON<HttpYiCancelRequestTask>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiCancelRequestTask32019_Result(task, resultCode, keyId);
        }

        void YiUploadTaskFile32020(object o, int resultCode, string keyId)//乙方上传任务文件
        {
            // This callback parses into HttpFileCheckAndGetTokenResult, the same type as
            // VerifyAndGetTempToken32001, but hands it to YiUploadTaskFile32020_Result. The shared
            // model has to fit both responses.
            HttpFileCheckAndGetTokenResult task = JsonHelper.FromJSON<HttpFileCheckAndGetTokenResult>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiUploadTaskFile32020_Result(task, resultCode, keyId);
        }

        void YiUploadOrderProgress32021(object o, int resultCode, string keyId)//乙方推送订单进度
        {
            HttpYiUploadOrderProgress task = JsonHelper.FromJSON<HttpYiUploadOrderProgress>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiUploadOrderProgress32021_Result(task, resultCode, keyId);
        }

        void JiaConfirmOrderCompletion32022(object o, int resultCode, string keyId)//甲方确认订单完成
        {
            HttpJiaConfirmOrderCompletion task = JsonHelper.FromJSON<HttpJiaConfirmOrderCompletion>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaConfirmOrderCompletion32022_Result(task, resultCode, keyId);
        }

        void JiaEvaluateYi32023(object o, int resultCode, string keyId)//甲方发布评价乙方The
        {
            // The two evaluation directions use separate models. This one uses HttpJiaEvaluateYi
            // and YiEvaluateJia32025 uses HttpYiEvaluateJia, so their fields can change
            // independently.
            HttpJiaEvaluateYi task = JsonHelper.FromJSON<HttpJiaEvaluateYi>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaEvaluateYi32023_Result(task, resultCode, keyId);
        }

        void JiaCheckYiHistoryReview32024(object o, int resultCode, string keyId)//甲方查看该乙方近期被评价状况
        {
            HttpJiaCheckYiHistoryReview task = JsonHelper.FromJSON<HttpJiaCheckYiHistoryReview>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaCheckYiHistoryReview32024_Result(task, resultCode, keyId);
        }

        void YiEvaluateJia32025(object o, int resultCode, string keyId)//乙方发布评价甲方The
        {
            HttpYiEvaluateJia task = JsonHelper.FromJSON<HttpYiEvaluateJia>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiEvaluateJia32025_Result(task, resultCode, keyId);
        }

        void UserChecksAccountBalance32026(object o, int resultCode, string keyId)//账户余额查询（个人版）
        {
            HttpUserChecksAccountBalance task = JsonHelper.FromJSON<HttpUserChecksAccountBalance>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().UserChecksAccountBalance32026_Result(task, resultCode, keyId);
        }

        void UserChecksBillRecord32027(object o, int resultCode, string keyId)//查看账单记录（个人版）
        {
            HttpUserChecksBillRecord task = JsonHelper.FromJSON<HttpUserChecksBillRecord>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().UserChecksBillRecord32027_Result(task, resultCode, keyId);
        }

        void JiaGetYiSkillInformation32028(object o, int resultCode, string keyId)//甲获取乙技能信息
        {
            HttpJiaGetYiSkillInformation task = JsonHelper.FromJSON<HttpJiaGetYiSkillInformation>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaGetYiSkillInformation32028_Result(task, resultCode, keyId);
        }

        void SignPlatform32029(object o, int resultCode, string keyId)//签署平台协议
        {
            HttpSignPlatform task = JsonHelper.FromJSON<HttpSignPlatform>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().SignPlatform32029_Result(task, resultCode, keyId);
        }

        void YiChangeOrderPrice32030(object o, int resultCode, string keyId)//乙方修改订单金额
        {
            HttpYiChangeOrderPrice task = JsonHelper.FromJSON<HttpYiChangeOrderPrice>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiChangeOrderPrice32030_Result(task, resultCode, keyId);
        }

        void JiaPayByBalance32031(object o, int resultCode, string keyId)//甲请求支付-余额支付
        {
            // Balance payment under 32031 is a separate path from the enterprise-balance order of
            // 32005. It has its own model, HttpJiaPayByBalance, and its own controller method.
            HttpJiaPayByBalance task = JsonHelper.FromJSON<HttpJiaPayByBalance>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaPayByBalance32031_Result(task, resultCode, keyId);
        }

        void JiaCheckFail32032(object o, int resultCode, string keyId)//甲方确认失败
        {
            HttpJiaCheckFail task = JsonHelper.FromJSON<HttpJiaCheckFail>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaCheckFail32032_Result(task, resultCode, keyId);
        }

        void JiaCancelOrder32033(object o, int resultCode, string keyId)//甲取消订单
        {
            HttpJiaCancelOrder task = JsonHelper.FromJSON<HttpJiaCancelOrder>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaCancelOrder32033_Result(task, resultCode, keyId);
        }

        void YiAcceptJiaCancelOrder32034(object o, int resultCode, string keyId)//乙接受甲方取消订单
        {
            // The accept, refuse and change callbacks for a cancellation all reuse
            // HttpJiaCancelOrder from 32033. The controller method chosen is the only thing that
            // tells the three responses apart.
            HttpJiaCancelOrder task = JsonHelper.FromJSON<HttpJiaCancelOrder>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiAcceptJiaCancelOrder32034_Result(task, resultCode, keyId);
        }

        void YiRefuseJiaCancelOrder32035(object o, int resultCode, string keyId)//乙拒绝甲方取消订单
        {
            HttpJiaCancelOrder task = JsonHelper.FromJSON<HttpJiaCancelOrder>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().YiRefuseJiaCancelOrder32035_Result(task, resultCode, keyId);
        }

        void JiaChangeCancelOrder32036(object o, int resultCode, string keyId)//甲修改取消订单的信息
        {
            HttpJiaCancelOrder task = JsonHelper.FromJSON<HttpJiaCancelOrder>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaChangeCancelOrder32036_Result(task, resultCode, keyId);
        }

        void RealNameAuthentication32037(object o, int resultCode, string keyId)//接口名称 个人实名认证 个人获取验证文件名是否可上传并获取临时令牌的流程命令号命令号
        {
            // The parsed HttpRealNameAuthentication goes to RealNameAuthentication32037_Result.
            // RealNameAuthentication32042 parses the same type and routes it to
            // RealNameAuthentication32042_Result.
            HttpRealNameAuthentication task = JsonHelper.FromJSON<HttpRealNameAuthentication>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().RealNameAuthentication32037_Result(task, resultCode, keyId);
        }

        void AddBankCard32038(object o, int resultCode, string keyId)//添加银行卡功能
        {
            HttpAddBankCard task = JsonHelper.FromJSON<HttpAddBankCard>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().AddBankCard32038_Result(task, resultCode, keyId);
        }

        void QueryBankName32039(object o, int resultCode, string keyId)//查询银行名称信息
        {
            HttpQueryBankName task = JsonHelper.FromJSON<HttpQueryBankName>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().QueryBankName32039_Result(task, resultCode, keyId);
        }

        void GetUploadHistory32040(object o, int resultCode, string keyId)//请求个人最近 2 个月
        {
            HttpGetUploadHistory task = JsonHelper.FromJSON<HttpGetUploadHistory>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().GetUploadHistory32040_Result(task, resultCode, keyId);
        }

        void Withdrawal32041(object o, int resultCode, string keyId)//个人账户，int  提现请求申请
        {
            // The withdrawal response is parsed into HttpWithdrawal and passed on with its
            // resultCode. Amounts or balances inside the model are not checked here.
            HttpWithdrawal task = JsonHelper.FromJSON<HttpWithdrawal>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().Withdrawal32041_Result(task, resultCode, keyId);
        }

        void RealNameAuthentication32042(object o, int resultCode, string keyId)//个人实名认证 选择版面
        {
            HttpRealNameAuthentication task = JsonHelper.FromJSON<HttpRealNameAuthentication>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().RealNameAuthentication32042_Result(task, resultCode, keyId);
        }

        void JiaUploadAdditionalFile32043(object o, int resultCode, string keyId)
        {
            // This last callback follows the same parse-and-forward pattern. It turns the payload
            // into HttpJiaUploadAdditionalFile and passes it to
            // JiaUploadAdditionalFile32043_Result with the original resultCode and keyId.
            HttpJiaUploadAdditionalFile task = JsonHelper.FromJSON<HttpJiaUploadAdditionalFile>(o.ToString());
            Global.GetCtr<OurSourcingCtr>().JiaUploadAdditionalFile32043_Result(task, resultCode, keyId);
        }
    }
}
