namespace CALVADOR
{
    /// <summary>
    /// As the global L10N, also as a string extension: "...".Localize().
    /// </summary>
    public static class L10N
    {
        public static string Localize(this string key)
        {
            return global::L10N.Localize(key);
        }
    }
}
