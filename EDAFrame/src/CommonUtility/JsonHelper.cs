using Newtonsoft.Json;

/// <summary>
/// JSON text to objects and back (Newtonsoft). Empty text reads as the type's default.
/// </summary>
public static class JsonHelper
{
    public static T FromJSON<T>(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return default(T);
        }
        return JsonConvert.DeserializeObject<T>(json);
    }

    public static string ToJSON(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }
}
