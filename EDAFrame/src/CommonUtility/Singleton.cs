/// <summary>
/// One lazily made instance per type, shared by every caller.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;
    private static readonly object instanceLock = new object();

    public static T getInstance()
    {
        if (instance == null)
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new T();
                }
            }
        }
        return instance;
    }
}
