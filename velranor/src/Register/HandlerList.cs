/*
 * Registers a fixed set of message handlers with Global and then initialises the handler manager,
 * all from the constructor.
 */
using velranor.Handler;
using velranor.Manager;

namespace velranor.Register
{
    public class HandlerList
    {
        public HandlerList()
        {
            // All fifteen handlers are added before IHandlerMgr's Init is called.
            AddHandlerList();
            velranor.Manager.IHandlerMgr.getInstance().Init();
        }

        public void AddHandlerList()
        {
            // One new instance of each handler type, added in the order listed.
            Global.AddHandler(new ClientHandler());
            Global.AddHandler(new DsnCheckItemHandler());
            Global.AddHandler(new DNSHandler());
            Global.AddHandler(new BRDHandler());
            Global.AddHandler(new BomMgrHandler());
            Global.AddHandler(new UserRegisterHandler());
            Global.AddHandler(new UserLoginHandler());
            Global.AddHandler(new ContactHandle());
            Global.AddHandler(new WebSocketHandler());
            Global.AddHandler(new MarketHandle());
            Global.AddHandler(new CompanyHandler());
            Global.AddHandler(new LibraryHandler());
            Global.AddHandler(new ReviewHandler());
            Global.AddHandler(new OutSourcingHandle());
            Global.AddHandler(new ShareDSNHandler());
        }
    }
}
