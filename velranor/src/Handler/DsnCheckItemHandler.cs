/*
 * Handles result messages from the design tool's one-key design check. Each item result,
 * auto-handle result or cancel result is parsed from a ResultModel wrapper and stamped with the
 * sending client's port. It is then passed to DsnCheckItemCtr, so the controller can tell which
 * connected client a result came from. The end-of-check signal forwards only the port.
 */
using velranor.Controller;
using velranor.Model;
using velranor.Servers;

namespace velranor.Handler
{
    class DsnCheckItemHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(EDAClientHandlerCmd.DsnCheck_Result, DsnCheck_Result);
            RegisterHandler(EDAClientHandlerCmd.DsnCheck_EndResult, DsnCheck_EndResult);
            RegisterHandler(EDAClientHandlerCmd.JumpToDsn_EndResult, JumpToDsn_EndResult);
            //处理
            RegisterHandler(EDAClientHandlerCmd.AutoDealwithDsn_EndResult, AutoDealwithDsn_Result);
            RegisterHandler(EDAClientHandlerCmd.DsnCancel_EndResult, DsnCancel_EndResult);
        }

        private void DsnCheck_Result(object o, Client client)
        {
            ResultModel<DsnCheck_Result> results = JsonHelper.FromJSON<ResultModel<DsnCheck_Result>>(o.ToString());
            // ClientPort is set here because the payload does not carry it; a message without Data
            // throws a NullReferenceException at this assignment.
            results.Data.ClientPort = client.Port;
            Global.GetCtr<DsnCheckItemCtr>().OnKeyCheckItem_Result(results.Data);
        }

        private void DsnCheck_EndResult(object o, Client client)
        {
            // The end signal's payload is ignored; the port alone identifies which check finished.
            Global.GetCtr<DsnCheckItemCtr>().OnKeyCheckItem_EndResult(client.Port);
        }

        private void JumpToDsn_EndResult(object o, Client client)
        {

        }

        private void AutoDealwithDsn_Result(object o, Client client)
        {
            // Auto-handle and cancel results both use the bare BaseResultData, since they need no
            // check-item fields.
            ResultModel<BaseResultData> results = JsonHelper.FromJSON<ResultModel<BaseResultData>>(o.ToString());
            results.Data.ClientPort = client.Port;
            Global.GetCtr<DsnCheckItemCtr>().AutoDealwith_EndResult(results.Data);
        }

        private void DsnCancel_EndResult(object o, Client client)
        {
            ResultModel<BaseResultData> results = JsonHelper.FromJSON<ResultModel<BaseResultData>>(o.ToString());
            results.Data.ClientPort = client.Port;
            Global.GetCtr<DsnCheckItemCtr>().OnCancelOnKeyCheck_Result(results.Data);
        }
    }
}
