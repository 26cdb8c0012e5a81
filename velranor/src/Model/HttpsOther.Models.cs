namespace velranor.Model
{
    /// <summary>
    /// A kind of error a design check found on one open design.
    /// </summary>
    public class DsnErrorRootItem
    {
        public string id = string.Empty;
        public string ch = string.Empty;
        public string en = string.Empty;
        public string canDeal = string.Empty;
        public string data = string.Empty;
        public int ClientPort;
    }

    public class HttpIdInfo<T>
    {
        public T id;

        public HttpIdInfo(T id)
        {
            this.id = id;
        }
    }

    /// <summary>
    /// A tool of Config\PluginExtension.txt.
    /// </summary>
    public class PluginToolItem
    {
    }
}
