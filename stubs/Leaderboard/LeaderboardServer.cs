// Stand-in for the online high-score server: a tiny HTTP server on 127.0.0.1 that records posted scores.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Accepts POSTs with a form-encoded body "name=NAME&amp;score=N" on any path, records each entry,
/// prints it and answers 200 OK. A body without both fields gets 400.
/// </summary>
public class LeaderboardServer : IDisposable
{
    private TcpListener listener;
    private Thread acceptThread;
    private readonly List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>>();

    /// <summary>Where to post, e.g. "http://127.0.0.1:40123/"; set by Start.</summary>
    public string Url { get; private set; }

    /// <summary>A snapshot of the (name, score) entries received so far, oldest first.</summary>
    public List<KeyValuePair<string, int>> Entries
    {
        get
        {
            lock (entries)
            {
                return new List<KeyValuePair<string, int>>(entries);
            }
        }
    }

    /// <summary>Listens on a free port the system picks.</summary>
    public void Start()
    {
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "LeaderboardServer" };
        acceptThread.Start();
    }

    public void Dispose()
    {
        if (listener != null)
        {
            listener.Stop();
            listener = null;
        }
        if (acceptThread != null)
        {
            acceptThread.Join(2000);
            acceptThread = null;
        }
    }

    private void AcceptLoop()
    {
        TcpListener current = listener;
        while (true)
        {
            TcpClient client;
            try
            {
                client = current.AcceptTcpClient();
            }
            catch (Exception)
            {
                // Stopped by Dispose.
                return;
            }

            using (client)
            {
                try
                {
                    Handle(client.GetStream());
                }
                catch (IOException)
                {
                    // The poster went away; nothing to answer.
                }
            }
        }
    }

    /// <summary>One request per connection: headers, then Content-Length bytes of body.</summary>
    private void Handle(NetworkStream stream)
    {
        stream.ReadTimeout = 5000;
        string head = ReadHead(stream);
        if (head == null)
        {
            return;
        }

        int length = 0;
        foreach (string line in head.Split(new[] { "\r\n" }, StringSplitOptions.None))
        {
            int colon = line.IndexOf(':');
            if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                int.TryParse(line.Substring(colon + 1).Trim(), out length);
            }
        }

        byte[] body = new byte[length];
        int read = 0;
        while (read < length)
        {
            int n = stream.Read(body, read, length - read);
            if (n == 0)
            {
                return;
            }
            read += n;
        }

        bool ok = head.StartsWith("POST ") && Record(Encoding.UTF8.GetString(body));
        string status = ok ? "200 OK" : "400 Bad Request";
        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
        stream.Write(answer, 0, answer.Length);
    }

    private static string ReadHead(NetworkStream stream)
    {
        StringBuilder head = new StringBuilder();
        while (head.Length < 65536)
        {
            int b = stream.ReadByte();
            if (b < 0)
            {
                return null;
            }
            head.Append((char)b);
            if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
            {
                return head.ToString(0, head.Length - 4);
            }
        }
        return null;
    }

    private bool Record(string body)
    {
        string name = null;
        int score = 0;
        bool hasScore = false;
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq < 0)
            {
                continue;
            }
            string key = WebUtility.UrlDecode(pair.Substring(0, eq));
            string value = WebUtility.UrlDecode(pair.Substring(eq + 1));
            if (key == "name")
            {
                name = value;
            }
            else if (key == "score")
            {
                hasScore = int.TryParse(value, out score);
            }
        }

        if (name == null || !hasScore)
        {
            return false;
        }

        lock (entries)
        {
            entries.Add(new KeyValuePair<string, int>(name, score));
        }
        Console.WriteLine("Leaderboard: " + name + " reached level " + score);
        return true;
    }
}
