// Stands in for the chat (instant messaging) service: a TCP client of the chat relay, one JSON line a message.
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace ChatModule
{
    public class ChatService
    {
        StreamWriter writer;
        ConcurrentQueue<string> received = new ConcurrentQueue<string>();

        /// <summary>
        /// Connects to the relay that the chatServer key (ip:port) of GameConfig360.txt names. Offline
        /// when the relay cannot be reached: nothing is sent or received.
        /// </summary>
        public ChatService()
        {
            string[] address = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "GameConfig360.txt"))
                .First(l => l.StartsWith("chatServer=")).Substring("chatServer=".Length).Trim().Split(':');
            TcpClient client;
            try
            {
                client = new TcpClient(address[0], int.Parse(address[1]));
            }
            catch (SocketException)
            {
                return;
            }
            writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        received.Enqueue(line);
                }
                catch (IOException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public void Send(string line)
        {
            try
            {
                if (writer != null)
                    writer.WriteLine(line);
            }
            catch (IOException)
            {
            }
        }

        public bool TryReceive(out string line)
        {
            return received.TryDequeue(out line);
        }
    }
}
