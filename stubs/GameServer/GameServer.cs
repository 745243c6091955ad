// Plain stand-in for the game's server, on loopback: each request "ID TYPE DATA" is answered with
// "ID TYPE" and the part of a JSON file named TYPE; each line "TYPE JSON" of its standard input
// goes to every client as the push "0 TYPE JSON".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    private readonly JsonElement mAnswers;
    private readonly TcpListener mListener;
    private readonly List<StreamWriter> mClients = new List<StreamWriter>();

    public GameServer(int port, string file)
    {
        mAnswers = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
        mListener = new TcpListener(IPAddress.Loopback, port);
        mListener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Push(string line)
    {
        lock (mClients)
        {
            foreach (var c in mClients.ToArray())
            {
                try { c.WriteLine("0 " + line); } catch (IOException) { mClients.Remove(c); }
            }
        }
    }

    private void Accept()
    {
        while (true)
        {
            var client = mListener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private void Serve(TcpClient client)
    {
        var reader = new StreamReader(client.GetStream());
        var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        lock (mClients) mClients.Add(writer);
        try
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split(' ', 3);
                JsonElement answer;
                string data = mAnswers.TryGetProperty(parts[1], out answer) ? JsonSerializer.Serialize(answer) : "{}";
                lock (mClients) writer.WriteLine(parts[0] + " " + parts[1] + " " + data);
            }
        }
        catch (IOException) { }
        lock (mClients) mClients.Remove(writer);
    }

    public static void Main(string[] args)
    {
        var server = new GameServer(int.Parse(args[0]), args[1]);
        Console.WriteLine("GameServer on 127.0.0.1:" + args[0] + "; type TYPE JSON to push");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) server.Push(line);
        }
    }
}
