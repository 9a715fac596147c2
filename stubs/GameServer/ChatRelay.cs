// Stands in for the chat service's server: relays chat lines (one JSON object a line) between the players.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Each line carries its sender's uid and room, which the relay keeps for the connection. A line with
/// a body is a message: it goes as it is to the other players' connections in the same room, or to
/// all of them when its channel is "world".
/// </summary>
public class ChatRelay
{
    class Peer
    {
        public StreamWriter writer;
        public int uid;
        public int room;
    }

    List<Peer> peers = new List<Peer>();

    public void Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Peer peer = new Peer { writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
                lock (peers)
                    peers.Add(peer);
                new Thread(() => Serve(client, peer)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    void Serve(TcpClient client, Peer peer)
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                using (JsonDocument doc = JsonDocument.Parse(line))
                {
                    JsonElement m = doc.RootElement;
                    peer.uid = m.GetProperty("uid").GetInt32();
                    peer.room = m.GetProperty("room").GetInt32();
                    if (!m.TryGetProperty("body", out _))
                        continue;
                    bool world = m.GetProperty("channel").GetString() == "world";
                    lock (peers)
                        foreach (Peer p in peers)
                            if (p.uid != peer.uid && (world || p.room == peer.room))
                                Write(p, line);
                }
            }
        }
        catch (IOException)
        {
        }
        lock (peers)
            peers.Remove(peer);
        client.Close();
    }

    /// <summary>
    /// A connection that is going away does not stop the others getting the line.
    /// </summary>
    static void Write(Peer p, string line)
    {
        try
        {
            p.writer.WriteLine(line);
        }
        catch (IOException)
        {
        }
    }
}
