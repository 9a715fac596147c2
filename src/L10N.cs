/// <summary>
/// The key is the Chinese text itself. There is no table for another locale, so the key is the
/// text shown.
/// </summary>
public static class L10N
{
    public static string Localize(string key)
    {
        return key;
    }
}
