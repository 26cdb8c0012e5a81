/*
 * Parses what the EDA plug-ins send after design, module, package and placement actions and hands
 * it to the DSNCtr returned by Global.GetCtr. InitHandler registers every route through the Client
 * overload, keyed by each EDAClientHandlerCmd member's name, so none of these methods sees a
 * result code or keyId. Most routes unwrap the ResultModel's Data and drop the Client;
 * GetMarketResPath and GetSelfId are the two that pass the Client on.
 */
using velranor.Controller;
using velranor.Model;
using velranor.Servers;

namespace velranor.Handler
{
    /// <summary>
    /// Routes what the EDA plug-ins send about designs, modules and the market to DSNCtr.
    /// </summary>
    class DNSHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(EDAClientHandlerCmd.SelectModule_EndResult, SelectModule_EndResult);
            RegisterHandler(EDAClientHandlerCmd.GetMarketModuleData_EndResult, GetMarketModuleData_EndResult);
            RegisterHandler(EDAClientHandlerCmd.GetMarketResPath, GetMarketResPath);
            RegisterHandler(EDAClientHandlerCmd.GetSelfId, GetSelfId);
            RegisterHandler(EDAClientHandlerCmd.GetDsnAllPackageInfo_EndResult, GetDsnAllPackageInfo_EndResult);
            RegisterHandler(EDAClientHandlerCmd.GetOlbAllPackageInfo_EndResult, GetOlbAllPackageInfo_EndResult);
            RegisterHandler(EDAClientHandlerCmd.GetOlbObjectPackageInfo_EndResult, GetOlbObjectPackageInfo_EndResult);
            RegisterHandler(EDAClientHandlerCmd.SwitchStickOrNotStick_EndResult, SwitchStickOrNotStick_EndResult);
            RegisterHandler(EDAClientHandlerCmd.SetPlacePortType_EndResult, SetPlacePortType_EndResult);
            RegisterHandler(EDAClientHandlerCmd.SetPlaceOffpageType_EndResult, SetPlaceOffpageType_EndResult);
            RegisterHandler(EDAClientHandlerCmd.AdjustRefAndValue_EndResult, AdjustRefAndValue_EndResult);
            RegisterHandler(EDAClientHandlerCmd.RenameRef_EndResult, RenameRef_EndResult);
            RegisterHandler(EDAClientHandlerCmd.GetActiveProPages_EndResult, GetActiveProPages_EndResult);
        }

        void SelectModule_EndResult(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().SelectModule_EndResult(JsonHelper.FromJSON<ResultModel<SelectModule_EndResult>>(o.ToString()).Data);
        }

        void GetMarketModuleData_EndResult(object o, Client client)
        {
            // The route is GetMarketModuleData_EndResult but the controller method is
            // GetMarketModuleData_Result; routing uses only the enum member's name.
            Global.GetCtr<DSNCtr>().GetMarketModuleData_Result(JsonHelper.FromJSON<ResultModel<GetMarketModuleDataReturn>>(o.ToString()).Data);
        }

        void GetMarketResPath(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().GetMarketResPath(JsonHelper.FromJSON<ResultModel<GetMarketResPath>>(o.ToString()).Data, client);
        }

        /// <summary>
        /// The body o is never read, so this route behaves the same for any message text, even an
        /// empty or null one, and only the sending Client goes on.
        /// </summary>
        void GetSelfId(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().GetSelfId_Result(client);
        }

        void GetDsnAllPackageInfo_EndResult(object o, Client client)
        {
            // The three package routes (Dsn all, Olb all, Olb object) parse the same
            // DsnPackageInfo and differ only in the controller method they call.
            Global.GetCtr<DSNCtr>().GetDsnAllPackageInfo_EndResult(JsonHelper.FromJSON<ResultModel<DsnPackageInfo>>(o.ToString()).Data);
        }

        void GetOlbAllPackageInfo_EndResult(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().GetOlbAllPackageInfo_EndResult(JsonHelper.FromJSON<ResultModel<DsnPackageInfo>>(o.ToString()).Data);
        }

        void GetOlbObjectPackageInfo_EndResult(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().GetOlbObjectPackageInfo_EndResult(JsonHelper.FromJSON<ResultModel<DsnPackageInfo>>(o.ToString()).Data);
        }

        void SwitchStickOrNotStick_EndResult(object o, Client client)
        {
            // SwitchStickOrNotStick, SetPlacePortType and SetPlaceOffpageType all use
            // SetPlaceReturnResult as their Data type.
            Global.GetCtr<DSNCtr>().SwitchStickOrNotStick_EndResult(JsonHelper.FromJSON<ResultModel<SetPlaceReturnResult>>(o.ToString()).Data);
        }

        void SetPlacePortType_EndResult(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().SetPlacePortType_EndResult(JsonHelper.FromJSON<ResultModel<SetPlaceReturnResult>>(o.ToString()).Data);
        }

        void SetPlaceOffpageType_EndResult(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().SetPlaceOffpageType_EndResult(JsonHelper.FromJSON<ResultModel<SetPlaceReturnResult>>(o.ToString()).Data);
        }

        void AdjustRefAndValue_EndResult(object o, Client client)
        {
            // This route and RenameRef_EndResult parse the whole message as BaseCmdModel instead
            // of unwrapping a ResultModel, so the controller gets the message's top-level fields
            // rather than a Data payload.
            Global.GetCtr<DSNCtr>().AdjustRefAndValue_EndResult(JsonHelper.FromJSON<BaseCmdModel>(o.ToString()));
        }

        void RenameRef_EndResult(object o, Client client)
        {
            Global.GetCtr<DSNCtr>().RenameRef_EndResult(JsonHelper.FromJSON<BaseCmdModel>(o.ToString()));
        }

        void GetActiveProPages_EndResult(object o, Client client)
        {
            // Data here is typed as GetActiveProPages_EndResult, a model that shares its name with
            // this route and with the enum member.
            Global.GetCtr<DSNCtr>().GetActiveProPages_EndResult(JsonHelper.FromJSON<ResultModel<GetActiveProPages_EndResult>>(o.ToString()).Data);
        }
    }
}
