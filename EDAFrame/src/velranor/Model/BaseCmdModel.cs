namespace velranor.Model
{
    /// <summary>
    /// Base for command messages; Command stays null unless the sender assigns it.
    /// </summary>
    public class BaseCmdModel
    {
        /// <summary>
        /// 命令
        /// </summary>
        public string Command;
    }
}
