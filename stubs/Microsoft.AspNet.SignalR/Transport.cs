// Stand-in for ASP.NET SignalR 1.x: the long-polling transport at ~/signalr (negotiate, connect, reconnect,
// poll, start, send, abort, ping) and the generated hub proxies at ~/signalr/hubs, as the jQuery client
// (jquery.signalR) speaks them. Only long polling is offered (TryWebSockets false, no server-sent events).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using System.Web.Script.Serialization;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>One client connection: its queued messages, its groups and the hubs it uses.</summary>
    internal class Connection
    {
        private static readonly Dictionary<string, Connection> Connections = new Dictionary<string, Connection>();
        private readonly Queue<object> _messages = new Queue<object>();
        private readonly HashSet<string> _groups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private long _cursor;

        public string Id { get; } = Guid.NewGuid().ToString();
        public string[] Hubs { get; set; } = new string[0];
        public DateTime LastSeen { get; set; } = DateTime.UtcNow;

        public static Connection Find(string id) { lock (Connections) return id != null && Connections.TryGetValue(id, out var c) ? c : null; }

        /// <summary>The open connections; those silent longer than the disconnect timeout are dropped first.</summary>
        public static List<Connection> All()
        {
            lock (Connections)
            {
                // Connections silent past the timeout are simply removed here, without
                // OnDisconnected being called on their hubs, whereas SignalR raises OnDisconnected
                // when a connection times out.
                foreach (var stale in Connections.Values.Where(c => DateTime.UtcNow - c.LastSeen > TimeSpan.FromSeconds(Transport.DisconnectTimeout)).ToList())
                    Connections.Remove(stale.Id);
                return Connections.Values.ToList();
            }
        }

        public static Connection Open() { var c = new Connection(); lock (Connections) Connections[c.Id] = c; return c; }
        public static void Close(string id) { lock (Connections) Connections.Remove(id); }

        public bool InGroup(string hub, string group) { lock (_groups) return _groups.Contains(hub + "." + group); }
        public void Join(string hub, string group, bool join) { lock (_groups) { if (join) _groups.Add(hub + "." + group); else _groups.Remove(hub + "." + group); } }

        public void Enqueue(object message) { lock (_messages) { _messages.Enqueue(message); Monitor.PulseAll(_messages); } }

        /// <summary>The waiting messages, waiting up to the timeout for the first one; the cursor counts the messages handed out.</summary>
        public Dictionary<string, object> Take(TimeSpan wait)
        {
            lock (_messages)
            {
                if (_messages.Count == 0 && wait > TimeSpan.Zero) Monitor.Wait(_messages, wait);
                var messages = _messages.ToArray();
                _messages.Clear();
                // C is only a running count of the messages handed out, and the messageId a
                // polling client sends is never read; taken messages leave the queue, so an answer
                // lost on the way loses them, where SignalR resumes from the client's cursor.
                _cursor += messages.Length;
                return new Dictionary<string, object> { { "C", _cursor.ToString() }, { "M", messages } };
            }
        }
    }

    internal class Transport : IHttpHandler, IRouteHandler
    {
        public const int DisconnectTimeout = 30;
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);
        private static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        private readonly string _path;

        public Transport(string path) { _path = path; }

        public bool IsReusable => true;
        public IHttpHandler GetHttpHandler(RequestContext requestContext) => this;

        /// <summary>Every hub class in the loaded assemblies that use this one, by the name clients use (any case).</summary>
        internal static Dictionary<string, Type> HubTypes() => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == typeof(Hub).Assembly.GetName().Name))
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
            .Where(t => typeof(Hub).IsAssignableFrom(t) && !t.IsAbstract)
            .GroupBy(Hub.NameOf, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

        public void ProcessRequest(HttpContext context)
        {
            var request = context.Request;
            var operation = ((string)request.RequestContext.RouteData.Values["operation"] ?? "").Trim('/').ToLowerInvariant();
            var connection = Connection.Find(request["connectionToken"]);
            if (connection != null) connection.LastSeen = DateTime.UtcNow;
            object result;
            switch (operation)
            {
                case "hubs":
                    context.Response.ContentType = "application/javascript";
                    context.Response.Write(ProxyScript(VirtualPathUtility.ToAbsolute(_path)));
                    return;
                case "negotiate":
                    var opened = Connection.Open();
                    // The connection token is the bare connection id, not a protected token tied
                    // to the user as in SignalR; a null KeepAliveTimeout tells the client that no
                    // keep-alives are sent, and TryWebSockets false keeps it on long polling.
                    result = new Dictionary<string, object>
                    {
                        { "Url", VirtualPathUtility.ToAbsolute(_path) }, { "ConnectionToken", opened.Id }, { "ConnectionId", opened.Id },
                        { "KeepAliveTimeout", null }, { "DisconnectTimeout", (double)DisconnectTimeout }, { "ConnectionTimeout", 110.0 },
                        { "TryWebSockets", false }, { "ProtocolVersion", request["clientProtocol"] ?? "1.2" }, { "TransportConnectTimeout", 5.0 }, { "LongPollDelay", 0.0 },
                    };
                    break;
                case "connect":
                case "reconnect":
                    if (connection == null) { context.Response.StatusCode = 404; return; }
                    connection.Hubs = ((object[])Json.DeserializeObject(request["connectionData"] ?? "[]")).Cast<Dictionary<string, object>>().Select(h => (string)h["name"]).ToArray();
                    foreach (var hub in connection.Hubs)
                        Call(context, connection, hub, h => operation == "connect" ? h.OnConnected() : h.OnReconnected());
                    var initial = connection.Take(TimeSpan.Zero);
                    initial["S"] = 1;
                    result = initial;
                    break;
                case "poll":
                    if (connection == null) { context.Response.StatusCode = 404; return; }
                    // The poll holds this request thread for up to PollTimeout because the handler
                    // is synchronous; SignalR's handler waits asynchronously.
                    result = connection.Take(PollTimeout);
                    break;
                case "start":
                    result = new Dictionary<string, object> { { "Response", "started" } };
                    break;
                case "ping":
                    result = new Dictionary<string, object> { { "Response", "pong" } };
                    break;
                case "send":
                    if (connection == null) { context.Response.StatusCode = 404; return; }
                    result = Invoke(context, connection, (Dictionary<string, object>)Json.DeserializeObject(request.Form["data"]));
                    break;
                case "abort":
                    if (connection != null)
                    {
                        foreach (var hub in connection.Hubs) Call(context, connection, hub, h => h.OnDisconnected());
                        Connection.Close(connection.Id);
                    }
                    result = new Dictionary<string, object>();
                    break;
                default:
                    context.Response.StatusCode = 404;
                    return;
            }
            context.Response.ContentType = "application/json";
            context.Response.Cache.SetNoStore();
            context.Response.Write(Json.Serialize(result));
        }

        private static Hub Create(HttpContext context, Connection connection, string hubName)
        {
            if (!HubTypes().TryGetValue(hubName, out var type)) throw new InvalidOperationException("Unknown hub " + hubName);
            var hub = (Hub)GlobalHost.DependencyResolver.GetService(type) ?? (Hub)Activator.CreateInstance(type);
            var name = Hub.NameOf(type);
            hub.Context = new HubCallerContext(connection.Id, context.User);
            hub.Clients = new HubConnectionContext(name, connection.Id);
            hub.Groups = new GroupManager(name);
            return hub;
        }

        private static void Call(HttpContext context, Connection connection, string hubName, Func<Hub, Task> call)
        {
            using (var hub = Create(context, connection, hubName))
                call(hub).Wait();
        }

        /// <summary>A client's call {H, M, A, I} of a hub method; answers {I, R} or {I, E}.</summary>
        private static object Invoke(HttpContext context, Connection connection, Dictionary<string, object> data)
        {
            var answer = new Dictionary<string, object> { { "I", data["I"]?.ToString() } };
            try
            {
                using (var hub = Create(context, connection, (string)data["H"]))
                {
                    var args = data.TryGetValue("A", out var a) && a is object[] list ? list : new object[0];
                    var method = hub.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .Where(m => m.DeclaringType != typeof(Hub) && m.DeclaringType != typeof(object) && m.GetParameters().Length == args.Length)
                        .FirstOrDefault(m => string.Equals(MethodName(m), (string)data["M"], StringComparison.OrdinalIgnoreCase));
                    if (method == null) throw new MissingMethodException("Hub method " + data["H"] + "." + data["M"] + " with " + args.Length + " arguments");
                    var parameters = method.GetParameters();
                    var values = args.Select((arg, i) => Json.ConvertToType(arg, parameters[i].ParameterType)).ToArray();
                    var returned = method.Invoke(hub, values);
                    if (returned is Task task)
                    {
                        task.Wait();
                        returned = task.GetType().IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
                    }
                    answer["R"] = returned;
                }
            }
            catch (Exception e)
            {
                answer["E"] = (e is TargetInvocationException || e is AggregateException ? e.InnerException ?? e : e).Message;
            }
            return answer;
        }

        private static string MethodName(MethodInfo method) =>
            ((HubMethodNameAttribute)Attribute.GetCustomAttribute(method, typeof(HubMethodNameAttribute)))?.MethodName ?? method.Name;

        /// <summary>The script that makes $.connection.{hub} proxies with their server methods.</summary>
        private static string ProxyScript(string url)
        {
            var script = new StringBuilder();
            script.Append(@"(function ($, window) {
    ""use strict"";
    if (typeof ($.signalR) !== ""function"") { throw new Error(""SignalR: SignalR is not loaded. Please ensure jquery.signalR.js is referenced before ~/signalr/hubs.""); }
    var signalR = $.signalR;
    function makeProxyCallback(hub, callback) { return function () { callback.apply(hub, $.makeArray(arguments)); }; }
    function registerHubProxies(instance, shouldSubscribe) {
        var key, hub, memberKey;
        for (key in instance) {
            if (instance.hasOwnProperty(key) && instance[key].hubName) {
                hub = instance[key];
                for (memberKey in hub.client) {
                    if (hub.client.hasOwnProperty(memberKey) && $.isFunction(hub.client[memberKey])) {
                        (shouldSubscribe ? hub.on : hub.off).call(hub, memberKey, makeProxyCallback(hub, hub.client[memberKey]));
                    }
                }
            }
        }
    }
    $.hubConnection.prototype.createHubProxies = function () {
        var proxies = {};
        this.starting(function () { registerHubProxies(proxies, true); if (this._registerSubscribedHubs) { this._registerSubscribedHubs(); } })
            .disconnected(function () { registerHubProxies(proxies, false); });
");
            foreach (var hub in HubTypes())
            {
                var key = char.ToLowerInvariant(hub.Key[0]) + hub.Key.Substring(1); // the client's name, as SignalR's generated proxies give it
                script.AppendFormat("        proxies['{0}'] = this.createHubProxy('{0}');\n        proxies['{0}'].client = {{ }};\n        proxies['{0}'].server = {{\n", key);
                foreach (var method in hub.Value.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => !m.IsSpecialName && !m.IsVirtual))
                {
                    var name = MethodName(method);
                    var jsName = method.IsDefined(typeof(HubMethodNameAttribute)) ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
                    script.AppendFormat("            {0}: function () {{ return proxies['{1}'].invoke.apply(proxies['{1}'], $.merge([\"{2}\"], $.makeArray(arguments))); }},\n", jsName, key, name);
                }
                script.Append("        };\n");
            }
            script.AppendFormat(@"        return proxies;
    }};
    signalR.hub = $.hubConnection(""{0}"", {{ useDefaultPath: false }});
    $.extend(signalR, signalR.hub.createHubProxies());
}}(window.jQuery, window));
", url);
            return script.ToString();
        }
    }
}

namespace System.Web.Routing
{
    public static class SignalRRouteExtensions
    {
        /// <summary>Serves the hubs at ~/signalr (the SignalR 1.x call).</summary>
        public static RouteBase MapHubs(this RouteCollection routes) => routes.MapHubs("~/signalr");

        public static RouteBase MapHubs(this RouteCollection routes, string path)
        {
            var route = new IncomingRoute(path.TrimStart('~', '/') + "/{*operation}", new Microsoft.AspNet.SignalR.Transport(path));
            routes.Add("signalr.hubs", route);
            return route;
        }

        /// <summary>Serves the hub address only: links to the site's pages are never made from it.</summary>
        private class IncomingRoute : Route
        {
            public IncomingRoute(string url, IRouteHandler handler) : base(url, handler) { }
            public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values) => null;
        }
    }
}
