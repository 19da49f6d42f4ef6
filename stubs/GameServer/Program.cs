// Stand-in for the game's server program: reads the command line and runs StandInServer until stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// GameServer [--port N] [--replies DIR]
    ///   --port     loopback port to listen on (default 8200, the client's default login server;
    ///              0 picks a free one)
    ///   --replies  folder of reply files (default: replies/ beside the program)
    /// The first line printed is "listening on http://127.0.0.1:N/". It runs until Ctrl+C or
    /// until standard input reaches its end when --stdin-stop is given.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8200;
            string replies = Path.Combine(AppContext.BaseDirectory, "replies");
            bool stdinStop = false;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg == "--port" && i + 1 < args.Length)
                {
                    if (!int.TryParse(args[++i], out port) || port < 0 || port > 65535)
                    {
                        Console.Error.WriteLine("bad --port " + args[i]);
                        return 2;
                    }
                }
                else if (arg == "--replies" && i + 1 < args.Length)
                {
                    replies = args[++i];
                }
                else if (arg == "--stdin-stop")
                {
                    stdinStop = true;
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--replies DIR] [--stdin-stop]");
                    return 2;
                }
            }
            if (!Directory.Exists(replies))
            {
                Console.Error.WriteLine("no replies folder: " + replies);
                return 2;
            }

            StandInServer server = new StandInServer(port, replies, Console.Out);
            try
            {
                server.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot listen on port " + port + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("listening on " + server.BaseUrl + " (replies: " + Path.GetFullPath(replies) + ")");
            Console.Out.Flush();

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stop.Set();
            };
            if (stdinStop)
            {
                Thread reader = new Thread(delegate()
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }
                    stop.Set();
                });
                reader.IsBackground = true;
                reader.Start();
            }
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
