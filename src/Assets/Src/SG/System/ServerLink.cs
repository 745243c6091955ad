/*
 * Connects the game to its server over TCP, one text line per message. NetService reads the host
 * and port from config/net, opens the socket and starts a background thread. That thread puts each
 * decoded message with ID 0 in a push queue and every other message in a reply map keyed by ID.
 * ServerService numbers each request, sends it and waits until its ID appears in the map.
 * ServerPushService drains the push queue on each pass and calls the handlers for each push's
 * type. NetService must have started before the other two use it, because they rely on its writer.
 */
using Assets.Src.Core.Common;
using Assets.Src.Core.Framework;
using Assets.Src.Core.Framework.Net;
using FF.IOC.Injection;
using FF.Worker;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// The connection to the game's server at the host and port of config/net; a thread reads
    /// the messages, keeping replies by ID and pushes in order.
    /// </summary>
    class NetService : Service
    {
        [Inject(false)]
        private ResService mResService;
        [Inject(false)]
        private NetDecoder mDecoder;

        private TcpClient mClient;
        private StreamWriter mWriter;
        private readonly ConcurrentDictionary<int, NetMessage> mReplies = new ConcurrentDictionary<int, NetMessage>();
        private readonly ConcurrentQueue<NetMessage> mPushes = new ConcurrentQueue<NetMessage>();

        public void Send(string line)
        {
            // The lock keeps lines from concurrent senders whole, and AutoFlush sends each line at
            // once.
            lock (mWriter) mWriter.WriteLine(line);
        }

        public bool TryTakeReply(int id, out NetMessage reply)
        {
            // TryRemove hands each reply out only once; a second take of the same ID fails.
            return mReplies.TryRemove(id, out reply);
        }

        public bool TryTakePush(out NetMessage push)
        {
            return mPushes.TryDequeue(out push);
        }

        private void Read(StreamReader reader)
        {
            try
            {
                string line;
                // The loop ends when ReadLine returns null at the end of the stream. When Stop
                // closes the socket, the thread ends through the caught exceptions.
                while ((line = reader.ReadLine()).IsNotNull())
                {
                    var message = mDecoder.Decode(line);
                    // A reply whose ID is already in the map replaces the earlier reply if that
                    // one has not been taken yet.
                    if (message.ID == 0) mPushes.Enqueue(message);
                    else mReplies[message.ID] = message;
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        IEnumerator<Yieldable> Service.Start()
        {
            ResGhost ghost = mResService.LoadText("config/net", "net");
            yield return ghost;
            var settings = new Properties();
            settings.SetPropertiesText(ghost.AsText().text);
            // The text has already been parsed into settings before the asset is handed back.
            mResService.Back(ghost.AsText());
            mClient = new TcpClient(settings.Get("host"), int.Parse(settings.Get("port")));
            mWriter = new StreamWriter(mClient.GetStream()) { AutoFlush = true };
            var reader = new StreamReader(mClient.GetStream());
            // The thread is a background thread, so it does not keep the process alive.
            new Thread(() => Read(reader)) { IsBackground = true }.Start();
        }

        void Service.Stop()
        {
            mClient.Close();
        }
    }

    /// <summary>
    /// Sends requests and hands each reply's data to its caller.
    /// </summary>
    class ServerService : Service
    {
        [Inject(false)]
        private NetService mNetService;
        [Inject(false)]
        private NetEncoder mEncoder;

        private int mLastID;

        /// <summary>
        /// A job that sends the request and ends once onReply has taken the reply.
        /// </summary>
        public IEnumerator<Yieldable> Request<T>(string type, object data, Action<T> onReply)
        {
            // Interlocked keeps request IDs unique across threads. Counting starts from 0, so the
            // first request gets 1 and no request uses 0, the push ID.
            int id = Interlocked.Increment(ref mLastID);
            mNetService.Send(mEncoder.Encode(id, type, data));
            NetMessage reply = null;
            // The wait lasts until the take succeeds, and that take also fills reply.
            yield return Jobs.Wait(() => mNetService.TryTakeReply(id, out reply));
            // JsonUtility fills T's fields from the reply's JSON data, for example a LoginDTO for
            // "login".
            onReply(JsonUtility.FromJson<T>(reply.Data));
        }

        IEnumerator<Yieldable> Service.Start()
        {
            yield break;
        }

        void Service.Stop()
        {
        }
    }

    /// <summary>
    /// Hands each push, on the main worker, to the handlers added for its type.
    /// </summary>
    class ServerPushService : Service
    {
        [Inject(false)]
        private NetService mNetService;

        private readonly Dictionary<string, Action<string>> mHandlers = new Dictionary<string, Action<string>>();
        private bool mRunning;

        public void AddHandler<T>(Action<T> handler)
        {
            Action<string> onData = (data) => handler(JsonUtility.FromJson<T>(data));
            string type = typeof(T).Name;
            // Handlers for one type are combined into a single multicast delegate and called in
            // the order they were added.
            mHandlers[type] = mHandlers.Get(type) + onData;
        }

        private IEnumerator<Yieldable> Dispatch()
        {
            while (mRunning)
            {
                NetMessage push;
                while (mNetService.TryTakePush(out push))
                {
                    // A push whose type has no handler is dropped.
                    var handler = mHandlers.Get(push.Type);
                    if (handler.IsNotNull()) handler(push.Data);
                }
                // Yielding ends this pass, so the queue is drained again on a later pass while the
                // service is running.
                yield return null;
            }
        }

        IEnumerator<Yieldable> Service.Start()
        {
            mRunning = true;
            Dispatch().RunAsJob();
            yield break;
        }

        void Service.Stop()
        {
            // Dispatch sees this flag on its next pass and ends.
            mRunning = false;
        }
    }
}
