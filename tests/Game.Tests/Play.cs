extern alias server;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// The game as the README runs it, against the server stand-in started in this process on ports of its own: the first
// player's host runs in this process (its screen and the game's state can be read), the others are host processes.
public sealed class Play : IDisposable
{
    public readonly server::GameServer server = StartServer();
    readonly string data = NewFolder();
    readonly List<Other> others = new List<Other>();
    public Host host;

    public Play()
    {
        Open();
    }

    public void Dispose()
    {
        others.ForEach(o => o.Dispose());
        NetworkLayer.Instance.Close();
        server.Stop();
    }

    static server::GameServer StartServer()
    {
        var random = new Random();
        while (true)
        {
            try
            {
                return server::GameServer.Start(random.Next(20000, 60000));
            }
            catch (Exception)
            {
            }
        }
    }

    static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "play", Guid.NewGuid().ToString("N"));
    }

    // The game as Launcher starts it once the config names this server; again on the same saved data after a quit.
    // A new process would hold none of the last run's data (the cached server list names another server's ports).
    public void Open()
    {
        host = new Host(data);
        DataPool.Instance.Clear();
        GameConfig.Init("loginServer=1,127.0.0.1," + server.port + ",0\nphotoDownloadBaseUrl=http://127.0.0.1:" + (server.port + 3) + "/photos/");
        Bootstrap.StartGame();
        host.Do("wait 0");
    }

    public string Do(string command)
    {
        return host.Do(command);
    }

    public void Click(string path)
    {
        Assert.Equal("", host.Do("click " + path));
    }

    public string WaitFor(string text)
    {
        return Until(host.Do, text);
    }

    // Waits until the condition holds; fails if it never does.
    public void Until(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            host.Do("wait 0.1");
        }
        Assert.True(done());
    }

    // Polls the screen until it shows the text; fails with the last screen.
    internal static string Until(Func<string, string> run, string text)
    {
        string screen = "";
        for (int i = 0; i < 300 && !screen.Contains(text); i++)
        {
            run("wait 0.1");
            screen = run("screen");
        }
        Assert.True(screen.Contains(text), "not on screen: " + text + "\n" + screen);
        return screen;
    }

    // A new guest with a character of that name, in the hall with the login popups closed.
    public string Guest(string name)
    {
        return EnterHall(host.Do, name);
    }

    internal static string EnterHall(Func<string, string> run, string name)
    {
        Until(run, "UIRoot/SelectionPlatformUI/Btn_Visitor");
        run("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        Until(run, "UIRoot/CreateCharacterUI/Btn_Create");
        run("type UIRoot/CreateCharacterUI/NameInputField " + name);
        run("click UIRoot/CreateCharacterUI/Btn_Create");
        Until(run, "UIRoot/MainUI/GongGaoUI/Ima_Close");
        run("click UIRoot/MainUI/GongGaoUI/Ima_Close");
        return Until(run, "Comp_topUI/Lbl_name: " + name);
    }

    // Another player: the host as its own process, started from a checkout whose config names this server; several may
    // join at once.
    public Other Join(string name)
    {
        Other other;
        lock (others)
        {
            other = new Other(Checkout(), NewFolder());
            others.Add(other);
        }
        EnterHall(other.Do, name);
        return other;
    }

    static readonly string repo = server::GameServer.Root;
    string checkout;

    // A checkout like the repository's whose GameConfig360.txt names this server; the server's CDN serves it too.
    string Checkout()
    {
        if (checkout != null)
            return checkout;
        checkout = NewFolder();
        Directory.CreateDirectory(Path.Combine(checkout, "Assets", "StreamingAssets"));
        File.WriteAllText(Path.Combine(checkout, "Game.csproj"), "");
        Directory.CreateSymbolicLink(Path.Combine(checkout, "Assets", "Resources"), Path.Combine(repo, "Assets", "Resources"));
        Directory.CreateSymbolicLink(Path.Combine(checkout, "stubs"), Path.Combine(repo, "stubs"));
        server::GameServer.Root = checkout;
        string config = File.ReadAllText(Path.Combine(repo, "Assets", "StreamingAssets", "GameConfig360.txt"));
        config = Regex.Replace(config, @"\b900(\d)\b", m => (server.port + int.Parse(m.Groups[1].Value)).ToString());
        File.WriteAllText(Path.Combine(checkout, "Assets", "StreamingAssets", "GameConfig360.txt"), config);
        return checkout;
    }
}

// A player's host process, driven with the console commands.
public sealed class Other : IDisposable
{
    const string End = "#end";
    readonly Process process;

    public Other(string checkout, string data)
    {
        var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Player"))
        {
            WorkingDirectory = checkout,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(data);
        process = Process.Start(start);
        process.ErrorDataReceived += (s, e) => { };
        process.BeginErrorReadLine();
    }

    // Runs one console command and gives back what it printed.
    public string Do(string command)
    {
        process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("click " + End);
        var said = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != "no object: " + End)
        {
            Assert.True(line != null, "the host stopped");
            said.AppendLine(line);
        }
        return said.ToString().TrimEnd();
    }

    public string WaitFor(string text)
    {
        return Play.Until(Do, text);
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.Dispose();
    }
}
