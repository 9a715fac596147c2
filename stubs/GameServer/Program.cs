// Stands in for the game's servers: starts them and reads the console (`send TARGET COMMAND_ID JSON`, `rooms`, `quit`).
using System;

static class Program
{
    static void Main(string[] args)
    {
        int port = 9000;
        int i = Array.IndexOf(args, "--port");
        if (i >= 0)
        {
            port = int.Parse(args[i + 1]);
        }
        GameServer server = GameServer.Start(port);
        Console.WriteLine("login 127.0.0.1:{0}, world 10 :{1}, world 11 :{2}, cdn http://127.0.0.1:{3}/, chat :{4}", port, port + 1, port + 2, port + 3, port + 4);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() != "")
            {
                Console.WriteLine(server.Execute(line));
            }
        }
        server.Stop();
    }
}
