using velranor.Model;
using EDA_Frame.HttpClient;
using EDA_Frame.WebSocket;
using Newtonsoft.Json;
using Microsoft.AspNet.SignalR.Client;
using velranor.Interface;
using System.Windows.Forms;
using Microsoft.AspNet.SignalR.Client.Http;

namespace EDA_Frame.WebSocket
{
    /// <summary>
    /// websocket服务地址枚举
    /// </summary>
    public enum WebSocketServerUrlEnum
    {
        /// <summary>
        /// signalr服务
        /// </summary>
        apiSignalr
    }
}
