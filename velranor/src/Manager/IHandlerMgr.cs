using System;
using System.Collections.Generic;
using velranor.Interface;
using velranor.Servers;

namespace velranor.Manager
{
    /// <summary>
    /// Keeps the handlers and the routes they register, and hands each cloud reply and each
    /// plug-in message to the route registered under its command's name.
    /// </summary>
    public class IHandlerMgr : Singleton<IHandlerMgr>
    {
        private readonly List<IHandler> handlers = new List<IHandler>();
        private readonly Dictionary<string, Action<object, int, string>> httpRoutes = new Dictionary<string, Action<object, int, string>>();
        private readonly Dictionary<string, Action<object, Client>> clientRoutes = new Dictionary<string, Action<object, Client>>();

        public void AddHandler(IHandler handler)
        {
            handlers.Add(handler);
        }

        /// <summary>
        /// Lets every added handler register its routes.
        /// </summary>
        public void Init()
        {
            foreach (IHandler handler in handlers)
            {
                handler.InitHandler();
                APPDebug.Log("Handler registered: " + handler.GetType().Name);
            }
        }

        public void RegisterHttp(string cmd, Action<object, int, string> route)
        {
            httpRoutes[cmd] = route;
        }

        public void RegisterClient(string cmd, Action<object, Client> route)
        {
            clientRoutes[cmd] = route;
        }

        /// <summary>
        /// A cloud reply: the route of actionId gets the reply text, its result code and keyId.
        /// </summary>
        public void SendHttpHandler(string actionId, string result, int resultCode, string keyId)
        {
            if (!httpRoutes.TryGetValue(actionId, out var route))
            {
                APPDebug.Log("No handler for " + actionId);
                return;
            }
            try
            {
                route(result, resultCode, keyId);
            }
            catch (Exception ex)
            {
                Global.SetExceptionMsg(ex, actionId + ": " + ex);
            }
        }

        /// <summary>
        /// A plug-in's message: the route of its command gets the whole message and the client.
        /// </summary>
        public void SendClientHandler(string cmd, string message, Client client)
        {
            if (!clientRoutes.TryGetValue(cmd, out var route))
            {
                APPDebug.Log("No handler for plug-in message " + cmd);
                return;
            }
            try
            {
                route(message, client);
            }
            catch (Exception ex)
            {
                Global.SetExceptionMsg(ex, cmd + ": " + ex);
            }
        }
    }
}
