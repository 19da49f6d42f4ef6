// Stand-in for the chat server of ClientHandler (the debug chat client): plain TCP on 127.0.0.1, ASCII text without framing.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ChatServer
{
    /// <summary>
    /// ClientHandler connects to 127.0.0.1:500, writes its nickname as the first message, then one
    /// write per Send; it appends whatever it reads to its message box. So: the first read of a
    /// connection is the nickname ("nick joined" goes to everyone), every later read is a line
    /// "nick: text" sent to everyone, the sender too. Each event is logged to stdout.
    /// </summary>
    public class ChatServer
    {
        public const int DEFAULT_PORT = 500;

        private readonly TcpListener mListener;
        private readonly List<NetworkStream> mClients = new List<NetworkStream>();

        public ChatServer(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            mListener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            mListener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = mListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread thread = new Thread(Serve);
                thread.IsBackground = true;
                thread.Start(client);
            }
        }

        private void Serve(object state)
        {
            TcpClient client = (TcpClient)state;
            NetworkStream stream = client.GetStream();
            byte[] buffer = new byte[4096];
            string nick = null;
            lock (mClients)
            {
                mClients.Add(stream);
            }
            try
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    string text = Encoding.ASCII.GetString(buffer, 0, read);
                    if (nick == null)
                    {
                        nick = text.Length > 0 ? text : "anonymous";
                        Broadcast(nick + " joined\n");
                    }
                    else
                    {
                        Broadcast(nick + ": " + text + "\n");
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (mClients)
            {
                mClients.Remove(stream);
            }
            client.Close();
            if (nick != null)
            {
                Broadcast(nick + " left\n");
            }
        }

        private void Broadcast(string line)
        {
            Console.Write(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
            byte[] bytes = Encoding.ASCII.GetBytes(line);
            lock (mClients)
            {
                foreach (NetworkStream client in mClients)
                {
                    try
                    {
                        client.Write(bytes, 0, bytes.Length);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = ChatServer.DEFAULT_PORT;
            bool stdinStop = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[++i]);
                }
                else if (args[i] == "--stdin-stop")
                {
                    stdinStop = true;
                }
                else
                {
                    Console.Error.WriteLine("usage: ChatServer [--port N (default 500, ClientHandler's)] [--stdin-stop]");
                    return 2;
                }
            }
            ChatServer server = new ChatServer(port);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            if (stdinStop)
            {
                while (Console.In.ReadLine() != null)
                {
                }
            }
            else
            {
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
