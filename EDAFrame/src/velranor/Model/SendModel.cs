/*
 * Pairs a command string, inherited from BaseCmdModel, with a data payload of type T.
 */
namespace velranor.Model
{
    public class SendModel<T> : BaseCmdModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public T Data;
    }
}
