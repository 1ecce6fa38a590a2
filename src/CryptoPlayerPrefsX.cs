using Newtonsoft.Json;

/// <summary>
/// String arrays kept as one JSON text under a single CPlayerPrefs key, so
/// CPlayerPrefs.DeleteKey removes a whole array.
/// </summary>
public static class CryptoPlayerPrefsX
{
    public static void SetStringArray(string key, string[] values)
    {
        CPlayerPrefs.SetString(key, JsonConvert.SerializeObject(values));
    }

    public static string[] GetStringArray(string key)
    {
        if (!CPlayerPrefs.HasKey(key))
        {
            return new string[0];
        }
        return JsonConvert.DeserializeObject<string[]>(CPlayerPrefs.GetString(key));
    }
}
