/*
 * Builds a Host over a fresh temp folder, feeds the rank board a GetTopAnswer directly through
 * GameBackend, and reads the portrait rows from the host's screen dump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using protocol.v2;
using Xunit;

[Collection("Game")]
public class WidgetTests
{
    static Host NewHost()
    {
        // A GUID folder keeps each host's files apart from other runs.
        var host = new Host(Path.Combine(Path.GetTempPath(), "widget-tests", Guid.NewGuid().ToString("N")));
        // Handlers are registered before any answer is passed to GameBackend.
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        return host;
    }

    // Built-in portraits need no download; others come from the photo base URL, and a failed download shows nothing.
    // Opened again, the board shows the rows it has before any new answer.
    [Fact]
    public void RankRowsShowBuiltInOrDownloadedHeads()
    {
        var host = NewHost();
        string photos = Path.Combine(Path.GetTempPath(), "widget-tests", "photos");
        Directory.CreateDirectory(photos);
        File.WriteAllBytes(Path.Combine(photos, "p1.png"), new byte[] { 1 });
        // The trailing slash makes the file URI a folder, so "p1.png" is appended to it.
        GameConfig.photoDownloadBaseUrl = new Uri(photos + "/").AbsoluteUri;
        RankUINew.ShowUI();
        host.Do("wait 0");
        GameBackend.OnGetTopAnswer(new GetTopAnswer
        {
            type = (int)RankeType.Level,
            rankItems = new List<RankItem> { new RankItem { uid = 1, portrait = "male" }, new RankItem { uid = 2, portrait = "p1.png" }, new RankItem { uid = 3, portrait = "none.png" } }
        });
        string photo = "0(Clone)#1/head: [image] " + GameConfig.photoDownloadBaseUrl + "p1.png";
        string screen = host.Do("screen");
        // The download finishes later, so the screen is polled up to 100 times.
        for (int i = 0; i < 100 && !screen.Contains(photo); i++) screen = host.Do("screen");
        // "male" maps to the built-in headman image, while row #2 (none.png) fails to download and
        // has no head.
        Assert.Contains("0(Clone)/head: [image] headman", screen);
        Assert.Contains(photo, screen);
        Assert.DoesNotContain("0(Clone)#2/head:", screen);

        CALVADOR.GUIManager.Instance.PopUI();
        RankUINew.ShowUI();
        host.Do("wait 0.1");
        // The reopened board shows the old rows without any new answer.
        Assert.Contains("0(Clone)/head: [image] headman", host.Do("screen"));
    }
}
