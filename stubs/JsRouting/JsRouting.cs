// Stand-in for JsRouting: a route source maps named routes once, adds them to the server's route table,
// and writes them (with the JavaScript of their constraints) for the client script.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Routing;
using System.Web.Script.Serialization;

namespace JsRouting.Core
{
    public interface IJavaScriptAddition
    {
        string ToJavaScript();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JsConstraintAttribute : Attribute
    {
        public JsConstraintAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Matches when the value is none of the given ones (case-insensitive).</summary>
    [JsConstraint("excludeValues")]
    public class ExcludeValuesConstraint : IRouteConstraint
    {
        public ExcludeValuesConstraint(params string[] values) { Values = values; }
        public string[] Values { get; }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            var value = values[parameterName]?.ToString();
            return !Values.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class RouteList : List<Tuple<string, Route>>
    {
        public void AddTo(RouteCollection routes)
        {
            foreach (var route in this)
                routes.Add(route.Item1, route.Item2);
        }

        /// <summary>The routes for the client script: names, urls, defaults and constraint names, and the constraints' own scripts.</summary>
        public string ToJavaScript()
        {
            var script = new StringBuilder();
            var additions = this.SelectMany(r => r.Item2.Constraints?.Values ?? (ICollection<object>)new object[0]).OfType<IJavaScriptAddition>().Select(a => a.ToJavaScript()).Distinct();
            foreach (var addition in additions) script.AppendLine(addition);
            var routes = this.Select(r => new
            {
                name = r.Item1, url = r.Item2.Url,
                defaults = r.Item2.Defaults?.ToDictionary(d => d.Key, d => d.Value?.ToString()),
                constraints = r.Item2.Constraints?.ToDictionary(c => c.Key, c => c.Value is string s ? s : ((JsConstraintAttribute)Attribute.GetCustomAttribute(c.Value.GetType(), typeof(JsConstraintAttribute)))?.Name),
            });
            script.Append("$.routeManager.routes = ").Append(new JavaScriptSerializer().Serialize(routes)).AppendLine(";");
            return script.ToString();
        }
    }

    public abstract class RouteSource
    {
        private RouteList _routes;

        public RouteList Routes
        {
            get
            {
                if (_routes == null) { _routes = new RouteList(); Map(_routes); }
                return _routes;
            }
        }

        protected abstract void Map(IList<Tuple<string, Route>> routes);
    }

    public static class RouteListExtensions
    {
        public static void MapRoute(this IList<Tuple<string, Route>> routes, string name, string url, object defaults, object constraints)
        {
            routes.Add(Tuple.Create(name, new Route(url, new RouteValueDictionary(defaults), new RouteValueDictionary(constraints), new System.Web.Mvc.MvcRouteHandler())));
        }
    }
}
