namespace velranor.Model
{
    /// <summary>
    /// A message between the app and an EDA plug-in with its outcome: Status 0 is success.
    /// </summary>
    public class ResultModel<T> : SendModel<T>
    {
        public int Status;
        public string Msg;
    }
}
