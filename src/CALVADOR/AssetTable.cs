using SimpleJSON;

namespace CALVADOR
{
    /// <summary>
    /// The remote resource list (JSON), kept as loaded.
    /// </summary>
    public static class AssetTable
    {
        static JSONNode table;

        public static void LoadTable(string text)
        {
            table = JSON.Parse(text);
        }
    }
}
