// Stand-in for the game's balancing server: gives devices a cohort and serves each cohort's balance config (cohorts.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Program
    {
        private static JsonObject cohorts;
        private static List<int> cohortIds;
        private static int nextCohort;
        private static Dictionary<string, int> assignments = new Dictionary<string, int>();

        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer <port>");
                return 1;
            }

            var dataPath = Path.Combine(AppContext.BaseDirectory, "cohorts.json");
            cohorts = JsonNode.Parse(File.ReadAllText(dataPath))["cohorts"].AsObject();
            cohortIds = cohorts.Select(c => int.Parse(c.Key)).OrderBy(id => id).ToList();

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ with cohorts " + string.Join(", ", cohortIds));

            while (true)
            {
                var context = listener.GetContext();
                int status;
                string answer;
                try
                {
                    Handle(context.Request, out status, out answer);
                }
                catch (Exception e)
                {
                    status = 400;
                    answer = Message("bad request: " + e.Message);
                }

                var request = context.Request;
                Console.WriteLine("{0} {1} market={2} client-version={3} -> {4} {5}",
                    request.HttpMethod, request.Url.PathAndQuery, request.Headers["market"], request.Headers["client-version"],
                    status, answer.Length > 120 ? answer.Substring(0, 120) + "..." : answer);

                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static void Handle(HttpListenerRequest request, out int status, out string answer)
        {
            status = 200;
            var path = request.Url.AbsolutePath;

            if (request.HttpMethod == "POST" && path == "/register")
            {
                var identity = (string)ReadBody(request)["identity"];
                int cohort;
                if (!assignments.TryGetValue(identity, out cohort))
                {
                    // New devices are spread over the cohorts in turn.
                    cohort = cohortIds[nextCohort % cohortIds.Count];
                    nextCohort++;
                    assignments[identity] = cohort;
                }
                answer = new JsonObject { ["msg"] = "ok", ["data"] = new JsonObject { ["cohort"] = cohort } }.ToJsonString();
            }
            else if (request.HttpMethod == "POST" && path == "/register/offline")
            {
                var body = ReadBody(request);
                assignments[(string)body["identity"]] = int.Parse((string)body["cohort"]);
                answer = Message("ok");
            }
            else if (request.HttpMethod == "GET" && path == "/data")
            {
                var cohort = request.QueryString["cohort"];
                JsonNode config;
                if (cohort == null || !cohorts.TryGetPropertyValue(cohort, out config))
                {
                    answer = Message("unknown cohort");
                }
                else
                {
                    answer = new JsonObject { ["msg"] = "ok", ["data"] = new JsonObject { ["config"] = config.DeepClone() } }.ToJsonString();
                }
            }
            else
            {
                status = 404;
                answer = Message("not found");
            }
        }

        private static JsonNode ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonNode.Parse(reader.ReadToEnd());
            }
        }

        private static string Message(string msg)
        {
            return new JsonObject { ["msg"] = msg }.ToJsonString();
        }
    }
}
