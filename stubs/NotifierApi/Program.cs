// Stand-in for the notifier web API that R2N2's ApiRepos calls, written from those calls alone:
// it registers users, records events and user actions in memory and serves factoids from factoids.json.
// Start: mono NotifierApi.exe PORT; then point R2N2 at it with NOTIFIER_API_URI=http://127.0.0.1:PORT/api/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NotifierApi
{
    public static class Program
    {
        public static readonly Dictionary<string, int> Users = new Dictionary<string, int>();
        public static readonly List<JObject> Events = new List<JObject>();
        public static readonly List<JObject> UserActions = new List<JObject>();

        static readonly Dictionary<string, JArray> Factoids = JsonConvert.DeserializeObject<Dictionary<string, JArray>>(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "factoids.json")));

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine($"Notifier API stand-in listening on http://127.0.0.1:{args[0]}/api/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    Answer(context);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string answer;
            lock (Users)
            {
                switch (context.Request.Url.Segments.Last())
                {
                    case "User":
                        var user = JObject.Parse(body);
                        string key = user["UserName"] + "\n" + user["CustomerId"];
                        if (!Users.TryGetValue(key, out int id))
                        {
                            Users[key] = id = Users.Count + 1;
                            Print("User", id, user);
                        }
                        answer = id.ToString();
                        break;
                    case "Event":
                        var evnt = JObject.Parse(body);
                        evnt["Id"] = Events.Count + 1;
                        Events.Add(evnt);
                        Print("Event", Events.Count, evnt);
                        answer = Events.Count.ToString();
                        break;
                    case "UserAction":
                        var action = JObject.Parse(body);
                        UserActions.Add(action);
                        Print("UserAction", UserActions.Count, action);
                        answer = "true";
                        break;
                    case "Factoid":
                        answer = Factoids.TryGetValue(context.Request.QueryString["id"] ?? "", out JArray facts) ? facts.ToString() : "[]";
                        break;
                    case "WakeDb":
                        answer = "true";
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        answer = "";
                        break;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static void Print(string kind, int id, JObject fields)
        {
            Console.WriteLine($"{kind} {id}: " + string.Join(", ", fields.Properties().Select(p => $"{p.Name}={p.Value}")));
        }
    }
}
