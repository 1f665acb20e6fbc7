using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Draradex.Data.Configuration;
using Draradex.Foundation;
using Draradex.Foundation.Base;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the example host does, in a fresh data folder, against the game server stand-in.
    /// </summary>
    public static class TestGame
    {
        static string serverUrl;

        /// <summary>
        /// The game server stand-in, started once in this process on a free loopback port.
        /// </summary>
        public static string ServerUrl()
        {
            if (serverUrl == null)
            {
                var port = FreePort();
                new Thread(() => GameServer.Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
                serverUrl = "http://127.0.0.1:" + port;
                WaitUntilListening(port);
            }
            return serverUrl;
        }

        /// <summary>
        /// A loopback address where nothing listens.
        /// </summary>
        public static string ClosedUrl()
        {
            return "http://127.0.0.1:" + FreePort();
        }

        static void WaitUntilListening(int port)
        {
            for (var tries = 0; tries < 100; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A new empty save folder: the next start is a first start on a new device.
        /// </summary>
        public static void NewDevice()
        {
            var folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", folder);
            Environment.SetEnvironmentVariable("GAME_CACHE_PATH", Path.Combine(folder, "cache"));
            Reset();
        }

        /// <summary>
        /// Ends the running program (its objects and services); saved data stays.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            ServiceLocator.Clear();
        }

        /// <summary>
        /// Creates the Main object and runs frames until the in-game state is open.
        /// </summary>
        public static Main Start(string server = null)
        {
            var connection = Resources.Load<ServerConnectionConfigurer>("Configurations/ServerConnectionConfigurer");
            connection.serverDomain = server ?? ServerUrl();
            // Frames here take far less real time than their game time, so the request timeout is stretched.
            connection.timeOut = 600;
            var main = new GameObject("Main").AddComponent<Main>();
            if (!RunUntil(() => main.IsStarted))
            {
                throw new TimeoutException("the game did not start");
            }
            Engine.Step(1 / 30f);
            return main;
        }

        /// <summary>
        /// Quits the program (it saves), runs whileClosed, and starts it again on the same device.
        /// </summary>
        public static Main Restart(string server = null, Action whileClosed = null)
        {
            Engine.Quit();
            Reset();
            whileClosed?.Invoke();
            return Start(server);
        }

        public static State_InGame InGame()
        {
            return (State_InGame)Base.gameManager.CurrentState;
        }

        /// <summary>
        /// Runs 1/30 s frames, with a short real pause each, until the condition holds (false after 10 real seconds).
        /// </summary>
        public static bool RunUntil(Func<bool> condition, double realSeconds = 10)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > realSeconds)
                {
                    return false;
                }
                Engine.Step(1 / 30f);
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// Runs the action and gives what it wrote to the console.
        /// </summary>
        public static string Log(Action action)
        {
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }
    }

    /// <summary>
    /// Keeps every event propagated after it is registered.
    /// </summary>
    public class EventRecorder : EventListener
    {
        public List<GameEvent> events = new List<GameEvent>();

        public static EventRecorder Register()
        {
            var recorder = new EventRecorder();
            CommonServices.EventManager().Register(recorder);
            return recorder;
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            events.Add(evt);
        }

        public List<T> Of<T>() where T : GameEvent
        {
            return events.OfType<T>().ToList();
        }
    }
}
