/*
 * Keeps one TCP connection to a server and moves its frames between a background reader thread and
 * Unity's main thread. Connect starts a thread that connects and then loops in Receive. Every
 * result that thread produces is wrapped by Post with the connection's generation and queued in
 * mInbox, and Update runs the queue and drops anything from an older generation. Dispatch hands
 * each frame body to the handlers AddHandler registered for its CommandID. Send writes frames
 * directly on the caller's thread, and Update also drives the heartbeat and its timeout while a
 * stream exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using protocol.v2;

/// <summary>
/// TCP connection to the login or world server. A frame is an int32 big-endian length of what
/// follows, an int32 big-endian CommandID, then the protobuf body. Frames are read on a
/// background thread and their handlers run on the main thread from Update.
/// </summary>
public class NetworkLayer : MonoBehaviour
{
    const float HeartBeatInterval = 5f;
    const float HeartBeatTimeOut = 30f;

    private static NetworkLayer mInstance;
    public static NetworkLayer Instance
    {
        get
        {
            // Created on first use on a host object kept across scene loads, so Update keeps
            // draining the queue between scenes.
            if (mInstance == null)
            {
                GameObject host = new GameObject("NetworkLayer");
                DontDestroyOnLoad(host);
                mInstance = host.AddComponent<NetworkLayer>();
            }
            return mInstance;
        }
    }

    public Action showWaitingHandle;
    public Action<bool> successWaitingHandle;
    public Action<string> networkErrorCallback;
    /// <summary>
    /// Cleared before a deliberate logout so the server closing the socket is not reported; every
    /// Connect sets it again.
    /// </summary>
    public bool raiseDisconnectEvent = true;
    /// <summary>
    /// Seconds since the last heartbeat answer (GameBackend resets it).
    /// </summary>
    public float mHeartBeatTickTime;

    private string mIP;
    private int mPort;
    private TcpClient mClient;
    private NetworkStream mStream;
    // Bumped by Close and Connect, so what an old connection still queues is dropped.
    private int mGeneration;
    private int mWaitingAnswer = -1;
    private readonly Queue<Action> mInbox = new Queue<Action>();
    private readonly Dictionary<CommandID, List<KeyValuePair<Delegate, Action<byte[]>>>> mHandlers = new Dictionary<CommandID, List<KeyValuePair<Delegate, Action<byte[]>>>>();

    public void AddHandler<T>(CommandID id, Action<T> handler)
    {
        List<KeyValuePair<Delegate, Action<byte[]>>> list;
        if (!mHandlers.TryGetValue(id, out list))
        {
            mHandlers[id] = list = new List<KeyValuePair<Delegate, Action<byte[]>>>();
        }
        // The same delegate added twice for one id is ignored; this is checked by delegate
        // equality, so a lambda created anew on each call is added again.
        if (!list.Exists(h => h.Key.Equals(handler)))
        {
            // The wrapper deserializes the body as T on every delivery, so each handler gets its
            // own message object.
            list.Add(new KeyValuePair<Delegate, Action<byte[]>>(handler, body => handler(ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(body)))));
        }
    }

    public void Connect(string ip, int port, Action<bool> callback)
    {
        // Close bumps the generation first, so anything still queued from the previous connection
        // is dropped and its reader's failure is never reported.
        Close();
        mIP = ip;
        mPort = port;
        raiseDisconnectEvent = true;
        mHeartBeatTickTime = 0;
        int generation = mGeneration;
        TcpClient client = mClient = new TcpClient();
        new Thread(() =>
        {
            NetworkStream stream = null;
            try
            {
                // Connection errors are swallowed here; the callback then receives false.
                client.Connect(ip, port);
                stream = client.GetStream();
            }
            catch (Exception)
            {
            }
            // mStream is set on the main thread through the queue, so Send returns without writing
            // until this has run.
            Post(generation, () =>
            {
                mStream = stream;
                if (callback != null)
                {
                    callback(stream != null);
                }
            });
            if (stream != null)
            {
                Receive(stream, generation);
            }
        }) { IsBackground = true }.Start();
    }

    public void Reconnect(Action<bool> callback)
    {
        Connect(mIP, mPort, callback);
    }

    public void Close()
    {
        mGeneration++;
        if (mClient != null)
        {
            mClient.Close();
        }
        mClient = null;
        mStream = null;
        StopWaiting(false);
    }

    public void Send(CommandID id)
    {
        Send<object>(id, null);
    }

    public void Send<T>(CommandID id, T msg)
    {
        if (mStream == null)
        {
            return;
        }
        MemoryStream body = new MemoryStream();
        // Eight placeholder bytes reserve the length and CommandID fields; a null msg leaves a
        // frame of just these.
        body.Write(new byte[8], 0, 8);
        if (msg != null)
        {
            ProtoBuf.Serializer.Serialize(body, msg);
        }
        byte[] frame = body.ToArray();
        // The length counts the id and body but not itself: with a 10-byte body the frame is 18
        // bytes and the length field holds 14.
        WriteInt(frame, 0, frame.Length - 4);
        WriteInt(frame, 4, (int)id);
        try
        {
            mStream.Write(frame, 0, frame.Length);
        }
        catch (Exception ex)
        {
            // A failed write closes the connection and reports it the same way a read error is
            // reported.
            OnDisconnected(ex.Message);
        }
    }

    /// <summary>
    /// Shows the waiting indicator until the answer with id answerId arrives.
    /// </summary>
    public void Send<T>(CommandID id, T msg, int answerId)
    {
        if (mStream == null)
        {
            return;
        }
        // Only one answer is awaited at a time; a second call replaces the id, and Close ends the
        // wait with false.
        mWaitingAnswer = answerId;
        if (showWaitingHandle != null)
        {
            showWaitingHandle();
        }
        Send<T>(id, msg);
    }

    void Update()
    {
        while (true)
        {
            Action next;
            // Each action runs outside the lock so the reader thread can keep queueing; actions
            // queued meanwhile still run in this frame, because the loop only stops on an empty
            // queue.
            lock (mInbox)
            {
                if (mInbox.Count == 0)
                {
                    break;
                }
                next = mInbox.Dequeue();
            }
            next();
        }
        if (mStream == null)
        {
            return;
        }
        // Time is counted only while connected. A heartbeat goes out each time the counter crosses
        // a multiple of HeartBeatInterval: from 4.98 with a 0.04 delta it reaches 5.02,
        // (int)(5.02/5) is 1 against 0, so one request is sent; past 30 seconds without a reset
        // the connection is dropped.
        float tick = mHeartBeatTickTime;
        mHeartBeatTickTime += Time.deltaTime;
        if (mHeartBeatTickTime > HeartBeatTimeOut)
        {
            OnDisconnected("heartbeat time out");
        }
        else if ((int)(mHeartBeatTickTime / HeartBeatInterval) > (int)(tick / HeartBeatInterval))
        {
            GameBackend.RequestHeartBeat();
        }
    }

    void Receive(NetworkStream stream, int generation)
    {
        try
        {
            byte[] head = new byte[8];
            while (true)
            {
                // Reads the 4-byte length, then exactly that many bytes, whose first 4 are the
                // CommandID and the rest the body.
                ReadAll(stream, head, 4);
                int length = ReadInt(head, 0);
                byte[] frame = new byte[length];
                ReadAll(stream, frame, length);
                int id = ReadInt(frame, 0);
                byte[] body = new byte[length - 4];
                Array.Copy(frame, 4, body, 0, body.Length);
                Post(generation, () => Dispatch(id, body));
            }
        }
        catch (Exception ex)
        {
            // A Close from the main thread also makes the blocking read throw here, but the
            // generation has moved on by then, so that report is discarded.
            Post(generation, () => OnDisconnected(ex.Message));
        }
    }

    void Dispatch(int id, byte[] body)
    {
        // The awaited answer ends the wait with true before any handler runs.
        if (id == mWaitingAnswer)
        {
            StopWaiting(true);
        }
        List<KeyValuePair<Delegate, Action<byte[]>>> list;
        if (mHandlers.TryGetValue((CommandID)id, out list))
        {
            int generation = mGeneration;
            // Iterates a copy so handlers may register more handlers while it runs.
            foreach (var handler in list.ToArray())
            {
                // A handler may close this connection; its frame is then no longer delivered.
                if (generation != mGeneration)
                {
                    break;
                }
                handler.Value(body);
            }
        }
    }

    void OnDisconnected(string error)
    {
        bool raise = raiseDisconnectEvent;
        // Close runs before the callback, so a Reconnect started from the callback begins from a
        // clean state.
        Close();
        if (raise && networkErrorCallback != null)
        {
            networkErrorCallback(error);
        }
    }

    void StopWaiting(bool success)
    {
        // -1 means nothing is awaited, so Close does not report a failed wait on every call.
        if (mWaitingAnswer < 0)
        {
            return;
        }
        mWaitingAnswer = -1;
        if (successWaitingHandle != null)
        {
            successWaitingHandle(success);
        }
    }

    void Post(int generation, Action action)
    {
        lock (mInbox)
        {
            mInbox.Enqueue(() =>
            {
                // The generation is checked when the action runs, not when it is queued.
                if (generation == mGeneration)
                {
                    action();
                }
            });
        }
    }

    static void ReadAll(NetworkStream stream, byte[] buffer, int count)
    {
        for (int read = 0; read < count; )
        {
            int n = stream.Read(buffer, read, count - read);
            // A read of 0 means the peer closed; this and any read error end the Receive loop
            // through its catch.
            if (n <= 0)
            {
                throw new IOException("connection closed");
            }
            read += n;
        }
    }

    static int ReadInt(byte[] buffer, int offset)
    {
        // Big-endian: bytes 00 00 01 02 give 258.
        return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
    }

    static void WriteInt(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }
}
