/// <summary>
/// Developer login without an SDK, under a local id kept in PlayerPrefs.
/// </summary>
public class TestPlatform : VisitorPlatfrom
{
    public TestPlatform() : base("TestPlatformID", "TestPlatform", "TEST")
    {
    }
}
