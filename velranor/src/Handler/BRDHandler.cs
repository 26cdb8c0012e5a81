namespace velranor.Handler
{
    /// <summary>
    /// Routes for board files.
    /// </summary>
    class BRDHandler : BaseHandler
    {
        public override void InitHandler()
        {
        }
    }
}
