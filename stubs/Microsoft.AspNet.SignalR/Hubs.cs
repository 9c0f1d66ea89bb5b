// Stand-in for ASP.NET SignalR 1.x (server side): Hub, the hub context that sends to clients (All, Caller,
// Group), groups, the dependency resolver and the connection manager. Messages wait in each connection's
// queue until the long-polling transport (Transport.cs) hands them to the client.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR.Hubs
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName) { HubName = hubName; }
        public string HubName { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class HubMethodNameAttribute : Attribute
    {
        public HubMethodNameAttribute(string methodName) { MethodName = methodName; }
        public string MethodName { get; }
    }

    public class HubCallerContext
    {
        public HubCallerContext(string connectionId, IPrincipal user) { ConnectionId = connectionId; User = user; }
        public string ConnectionId { get; }
        public IPrincipal User { get; }
    }

    public interface IHubConnectionContext
    {
        dynamic All { get; }
        dynamic Caller { get; }
        dynamic Others { get; }
        dynamic Group(string groupName, params string[] excludeConnectionIds);
        dynamic Client(string connectionId);
    }

    /// <summary>A dynamic client: a call of any method queues {H, M, A} for the selected connections.</summary>
    internal class ClientProxy : DynamicObject
    {
        private readonly string _hub;
        private readonly Func<Connection, bool> _select;

        public ClientProxy(string hub, Func<Connection, bool> select) { _hub = hub; _select = select; }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            var message = new Dictionary<string, object> { { "H", _hub }, { "M", binder.Name }, { "A", args } };
            foreach (var connection in Connection.All().Where(_select))
                connection.Enqueue(message);
            result = Task.FromResult<object>(null);
            return true;
        }
    }

    internal class HubConnectionContext : IHubConnectionContext
    {
        private readonly string _hub, _caller;

        public HubConnectionContext(string hub, string caller) { _hub = hub; _caller = caller; }

        public dynamic All => new ClientProxy(_hub, c => true);
        public dynamic Caller => new ClientProxy(_hub, c => c.Id == _caller);
        public dynamic Others => new ClientProxy(_hub, c => c.Id != _caller);
        public dynamic Client(string connectionId) => new ClientProxy(_hub, c => c.Id == connectionId);
        public dynamic Group(string groupName, params string[] excludeConnectionIds) =>
            new ClientProxy(_hub, c => c.InGroup(_hub, groupName) && !excludeConnectionIds.Contains(c.Id));
    }
}

namespace Microsoft.AspNet.SignalR
{
    public interface IGroupManager
    {
        Task Add(string connectionId, string groupName);
        Task Remove(string connectionId, string groupName);
    }

    internal class GroupManager : IGroupManager
    {
        private readonly string _hub;
        public GroupManager(string hub) { _hub = hub; }
        public Task Add(string connectionId, string groupName) { Connection.Find(connectionId)?.Join(_hub, groupName, true); return Task.FromResult(0); }
        public Task Remove(string connectionId, string groupName) { Connection.Find(connectionId)?.Join(_hub, groupName, false); return Task.FromResult(0); }
    }

    public interface IHubContext
    {
        IHubConnectionContext Clients { get; }
        IGroupManager Groups { get; }
    }

    internal class HubContext : IHubContext
    {
        public HubContext(string hub) { Clients = new HubConnectionContext(hub, null); Groups = new GroupManager(hub); }
        public IHubConnectionContext Clients { get; }
        public IGroupManager Groups { get; }
    }

    public abstract class Hub : IDisposable
    {
        public IHubConnectionContext Clients { get; set; }
        public HubCallerContext Context { get; set; }
        public IGroupManager Groups { get; set; }

        public virtual Task OnConnected() => Task.FromResult(0);
        public virtual Task OnReconnected() => Task.FromResult(0);
        public virtual Task OnDisconnected() => Task.FromResult(0);

        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }

        /// <summary>The name clients use: [HubName] or the class name.</summary>
        internal static string NameOf(Type hubType) =>
            ((HubNameAttribute)Attribute.GetCustomAttribute(hubType, typeof(HubNameAttribute)))?.HubName ?? hubType.Name;
    }

    public interface IDependencyResolver
    {
        object GetService(Type serviceType);
        IEnumerable<object> GetServices(Type serviceType);
        void Register(Type serviceType, Func<object> activator);
    }

    /// <summary>Services registered here, else the connection manager; hubs are made by their default constructor.</summary>
    public class DefaultDependencyResolver : IDependencyResolver
    {
        private readonly Dictionary<Type, Func<object>> _activators = new Dictionary<Type, Func<object>>();

        public DefaultDependencyResolver()
        {
            var manager = new ConnectionManager();
            Register(typeof(IConnectionManager), () => manager);
        }

        public virtual object GetService(Type serviceType)
        {
            if (_activators.TryGetValue(serviceType, out var activator)) return activator();
            // Unlike SignalR's DefaultDependencyResolver, which gives null for a type never
            // registered, this one also builds any Hub type that has a public parameterless
            // constructor, and gives null only for other unregistered types.
            return typeof(Hub).IsAssignableFrom(serviceType) && serviceType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(serviceType) : null;
        }

        public virtual IEnumerable<object> GetServices(Type serviceType)
        {
            var service = GetService(serviceType);
            return service == null ? Enumerable.Empty<object>() : new[] { service };
        }

        public void Register(Type serviceType, Func<object> activator) => _activators[serviceType] = activator;
    }

    public static class GlobalHost
    {
        public static IDependencyResolver DependencyResolver { get; set; } = new DefaultDependencyResolver();

        public static IConnectionManager ConnectionManager =>
            (IConnectionManager)DependencyResolver.GetService(typeof(IConnectionManager)) ?? new ConnectionManager();
    }
}

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        IHubContext GetHubContext(string hubName);
        IHubContext GetHubContext<T>() where T : Hub;
    }

    internal class ConnectionManager : IConnectionManager
    {
        public IHubContext GetHubContext(string hubName) => new HubContext(hubName);
        public IHubContext GetHubContext<T>() where T : Hub => new HubContext(Hub.NameOf(typeof(T)));
    }
}
