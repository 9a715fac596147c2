/// <summary>
/// Settings read from GameConfig360.txt: one "key=value" a line; unknown keys are skipped.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// These fields are only ever assigned, so a key absent from the text keeps its earlier value,
    /// which is null at start.
    /// </summary>
    public static string version;
    public static string resourceUrl;
    public static string photoDownloadBaseUrl;
    public static string PlatformResURL;
    public static string ResourceListURL;
    public static LoginServerInfo loginServerInfo;

    public static void Init(string text)
    {
        // Splits on '\n' only, and Trim removes a trailing '\r'. Lines without '=' are skipped,
        // and a value keeps any later '=' signs: "a=b=c" gives key a, value b=c.
        foreach (string line in text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split < 0)
            {
                continue;
            }
            string value = line.Substring(split + 1).Trim();
            // Keys match case-sensitively after trimming, and a key given twice keeps its last
            // value.
            switch (line.Substring(0, split).Trim())
            {
                case "version":
                    version = value;
                    break;
                case "resourceUrl":
                    resourceUrl = value;
                    break;
                case "photoDownloadBaseUrl":
                    photoDownloadBaseUrl = value;
                    break;
                case "PlatformResURL":
                    PlatformResURL = value;
                    break;
                case "ResourceListURL":
                    ResourceListURL = value;
                    break;
                case "loginServer":
                    // Id,IP,Port,Status
                    string[] parts = value.Split(',');
                    // Needs four parts: fewer throw IndexOutOfRangeException, and a non-numeric
                    // port or status throws FormatException, ending Init with the later lines
                    // unread.
                    loginServerInfo = new LoginServerInfo { Id = parts[0], IP = parts[1], Port = int.Parse(parts[2]), Status = int.Parse(parts[3]) };
                    break;
            }
        }
    }
}
