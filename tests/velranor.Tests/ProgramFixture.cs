using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace velranor.Tests
{
    /// <summary>
    /// The program joined as Program.Main joins it: settings loaded, every handler registered.
    /// </summary>
    public class ProgramFixture
    {
        public ProgramFixture()
        {
            AppConfig.getInstance().Load();
            UILangConfig.getInstance().Load();
            MsgLangConfig.getInstance().Load();
            PluginToolsConfig.getInstance().Load();
            DsnCheckBoxItemConfig.getInstance().Load();
            new Register.HandlerList();
        }

        /// <summary>
        /// Waits for the next time the views are sent cmd, and gives its arguments.
        /// </summary>
        public static object[] WaitViewCmd(ViewCmd cmd, Action send, int timeoutMs = 10000)
        {
            var view = new Control();
            object[] got = null;
            using (var done = new ManualResetEventSlim())
            {
                Global.AddViewListen(cmd, view, args => { got = args; done.Set(); });
                try
                {
                    send();
                    Assert.True(done.Wait(timeoutMs), "no " + cmd);
                }
                finally
                {
                    Global.RemoveViewListen(view);
                }
            }
            return got;
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
