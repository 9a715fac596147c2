namespace CALVADOR
{
    /// <summary>
    /// Base URLs of the photo server and of the downloadable resources, set from the game config.
    /// </summary>
    public static class WebAssetManager
    {
        public static string PhotoBaseUrl;
        public static string ResourceBaseUrl;
    }
}
