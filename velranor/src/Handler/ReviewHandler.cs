/*
 * Routes the responses of the shared PCB design review commands in NewHttpsCommand to
 * ReviewMgrCtrl. InitHandler registers one callback per command. Every callback parses the payload
 * text into the same NewHttps_Return model and forwards it with resultCode and keyId to the
 * controller method of the same name, capitalized and suffixed with _Result. Telling the commands
 * apart is therefore up to which controller method gets called, not the model type.
 */
using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// The class holds no state; everything it does is set up in InitHandler.
    /// </summary>
    class ReviewHandler : BaseHandler
    {
        /// <summary>
        /// Registers twelve commands. Their constants are lower camel case, and each maps to a
        /// callback of the identical name, for example initShareCom to initShareCom.
        /// </summary>
        public override void InitHandler()
        {
            RegisterHandler(NewHttpsCommand.initShareCom, initShareCom);
            RegisterHandler(NewHttpsCommand.presignJson, presignJson);
            RegisterHandler(NewHttpsCommand.confirmJson, confirmJson);
            RegisterHandler(NewHttpsCommand.getComponents, getComponents);
            RegisterHandler(NewHttpsCommand.downloadJson, downloadJson);
            RegisterHandler(NewHttpsCommand.deleteShareCom, deleteShareCom);
            RegisterHandler(NewHttpsCommand.getIssuePins, getIssuePins);
            RegisterHandler(NewHttpsCommand.deleteIssuePins, deleteIssuePins);
            RegisterHandler(NewHttpsCommand.updateIssuePins, updateIssuePins);
            RegisterHandler(NewHttpsCommand.listIssuePins, listIssuePins);
            RegisterHandler(NewHttpsCommand.createIssuePins, createIssuePins);
            RegisterHandler(NewHttpsCommand.listMyShareCom, listMyShareCom);
        }

        void initShareCom(object o, int resultCode, string keyId)//启用共享PCB设计，设置协作人，并传输器件库 
        {
            // NewHttps_Return is a single shared model for all review responses. Any
            // command-specific data must be read from it by the controller, not here.
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().InitShareCom_Result(task, resultCode, keyId);
        }

        void presignJson(object o, int resultCode, string keyId)//发送一段签名的认证
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().PresignJson_Result(task, resultCode, keyId);
        }

        void confirmJson(object o, int resultCode, string keyId)//发送已上传并签名确认的文件
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().ConfirmJson_Result(task, resultCode, keyId);
        }

        void getComponents(object o, int resultCode, string keyId)//获取共享PCB设计的器件和版本信息
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().GetComponents_Result(task, resultCode, keyId);
        }

        void downloadJson(object o, int resultCode, string keyId)//获取当前器件库 paramFileJson source目录
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().DownloadJson_Result(task, resultCode, keyId);
        }

        void deleteShareCom(object o, int resultCode, string keyId)//删除共享的PCB设计
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().DeleteShareCom_Result(task, resultCode, keyId);
        }

        void getIssuePins(object o, int resultCode, string keyId)//获取用户的问题标记点
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().GetIssuePins_Result(task, resultCode, keyId);
        }

        void deleteIssuePins(object o, int resultCode, string keyId)//删除用户的问题点
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().DeleteIssuePins_Result(task, resultCode, keyId);
        }

        void updateIssuePins(object o, int resultCode, string keyId)//修改用户的问题点
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().UpdateIssuePins_Result(task, resultCode, keyId);
        }

        void listIssuePins(object o, int resultCode, string keyId)//获取该PCB设计的所有协作人的问题点 
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().ListIssuePins_Result(task, resultCode, keyId);
        }

        void createIssuePins(object o, int resultCode, string keyId)//创建用户的问题标记点
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            Global.GetCtr<ReviewMgrCtrl>().CreateIssuePins_Result(task, resultCode, keyId);
        }

        void listMyShareCom(object o, int resultCode, string keyId)//获取PCB设计共享项目列表
        {
            NewHttps_Return task = JsonHelper.FromJSON<NewHttps_Return>(o.ToString());
            // As in the other callbacks, o must not be null because ToString is called on it. The
            // body is parsed without looking at resultCode.
            Global.GetCtr<ReviewMgrCtrl>().ListMyShareCom_Result(task, resultCode, keyId);
        }
    }
}
