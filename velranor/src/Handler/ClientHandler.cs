/*
 * Receives file status messages from a connected design-tool client. It parses each into a
 * FileStatus tagged with the sending connection, hands it to FileCtr, and on a Close status calls
 * Global.DestroyCtr for that client's port. Parse or controller errors are caught and reported
 * through Global.SetExceptionMsg rather than propagating to the caller.
 */
using velranor.Controller;
using velranor.Model;
using velranor.Servers;
using System;

namespace velranor.Handler
{
    class ClientHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(EDAClientHandlerCmd.FileStatus, FileStatus_Handler);
        }

        public void FileStatus_Handler(object o, Client client)
        {
            try
            {
                ResultModel<FileStatus> m = JsonHelper.FromJSON<ResultModel<FileStatus>>(o.ToString());
                if (m != null && m.Data != null && client != null) //确保数据不为空
                {
                    FileStatus d = m.Data;
                    // Overwrites whatever client the JSON produced with the connection the message
                    // actually arrived on.
                    d.client = client;
                    // FileCtr receives the status first, so it sees the Close before DestroyCtr
                    // runs for the port.
                    Global.GetCtr<FileCtr>().FileStatusChange(d);
                    // A design closed in the tool leaves nothing behind, as when its plug-in goes.
                    if (d.Status == "Close")
                    {
                        Global.DestroyCtr(client.Port);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.SetExceptionMsg(ex, ex.ToString());
            }
        }
    }
}
