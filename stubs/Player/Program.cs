// Stand-in for the Unity player: runs the game's start scene and frame loop, with the console for screen and touch.
using System;
using System.Collections.Concurrent;
using System.Threading;

static class Program
{
    static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data")
                data = args[i + 1];
        var host = new Host(data);
        if (!host.Start())
        {
            Console.Error.WriteLine("Assembly-CSharp has no Launcher.");
            return 1;
        }
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Enqueue(line);
            // Closing the console input quits the game; a Unity player has no console input.
            lines.Enqueue("quit");
        }) { IsBackground = true }.Start();
        while (!host.Done)
        {
            if (lines.TryDequeue(out var line))
            {
                string said = host.Do(line);
                if (said.Length > 0)
                    Console.WriteLine(said);
            }
            else
                host.Frame();
        }
        return 0;
    }
}
