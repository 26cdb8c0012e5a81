using System;
using velranor.Interface;
using velranor.Manager;
using velranor.Servers;

namespace velranor.Handler
{
    /// <summary>
    /// A handler registers, under each command's name, the method that takes its replies.
    /// </summary>
    public abstract class BaseHandler : IHandler
    {
        public abstract void InitHandler();

        /// <summary>
        /// A cloud reply: (reply text, result code, keyId).
        /// </summary>
        protected void RegisterHandler(Enum cmd, Action<object, int, string> route)
        {
            IHandlerMgr.getInstance().RegisterHttp(cmd.ToString(), route);
        }

        /// <summary>
        /// A message from an EDA plug-in: (whole message, the plug-in's client).
        /// </summary>
        protected void RegisterHandler(Enum cmd, Action<object, Client> route)
        {
            IHandlerMgr.getInstance().RegisterClient(cmd.ToString(), route);
        }
    }
}
