namespace velranor.Handler
{
    /// <summary>
    /// Routes what the notice hubs pass on (HttpNoticeCmd) to the controllers of their messages.
    /// </summary>
    class WebSocketHandler : BaseHandler
    {
        public override void InitHandler()
        {
        }
    }
}
