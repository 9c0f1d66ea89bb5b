// Stand-in for the ASP.NET bundling API (Microsoft.Web.Optimization 1.0 beta): a bundle joins its files
// in order, runs its transform over the result, and BundleHandler serves it at the bundle's path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;

namespace Microsoft.Web.Optimization
{
    public class BundleResponse
    {
        public string Content { get; set; }
        public string ContentType { get; set; }
        public IList<string> Files { get; set; }
    }

    public interface IBundleTransform
    {
        void Process(BundleResponse bundle);
    }

    public class Bundle
    {
        private readonly List<string> _files = new List<string>();

        public Bundle(string path, Type transformType)
        {
            Path = path;
            Transform = (IBundleTransform)Activator.CreateInstance(transformType);
        }

        public string Path { get; }
        public IBundleTransform Transform { get; }
        public IList<string> Files => _files;

        public void AddFile(string virtualPath) => _files.Add(virtualPath);

        /// <summary>The bundle's text: each existing file (physical paths given by mapPath), then the transform.</summary>
        public BundleResponse GetResponse(Func<string, string> mapPath)
        {
            var text = new StringBuilder();
            var files = new List<string>();
            foreach (var file in _files)
            {
                var physical = mapPath(file);
                if (!File.Exists(physical)) continue;
                files.Add(physical);
                text.AppendLine(File.ReadAllText(physical));
            }
            var response = new BundleResponse { Content = text.ToString(), Files = files };
            Transform.Process(response);
            return response;
        }
    }

    /// <summary>Adding a bundle maps its path to BundleHandler ahead of the application's routes.</summary>
    public class BundleCollection : List<Bundle>
    {
        public new void Add(Bundle bundle)
        {
            base.Add(bundle);
            System.Web.Routing.RouteTable.Routes.Insert(0, new System.Web.Routing.Route(bundle.Path.TrimStart('~', '/'), null,
                new System.Web.Routing.RouteValueDictionary { { "incoming", new IncomingOnly() } }, new BundleRouteHandler()));
        }

        public Bundle GetBundleFor(string virtualPath) => Find(b => string.Equals(b.Path, virtualPath, StringComparison.OrdinalIgnoreCase));
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }

    /// <summary>A bundle's route serves requests and never makes the links of other pages.</summary>
    public class IncomingOnly : System.Web.Routing.IRouteConstraint
    {
        public bool Match(HttpContextBase httpContext, System.Web.Routing.Route route, string parameterName, System.Web.Routing.RouteValueDictionary values, System.Web.Routing.RouteDirection routeDirection)
            => routeDirection == System.Web.Routing.RouteDirection.IncomingRequest;
    }

    public class BundleRouteHandler : System.Web.Routing.IRouteHandler
    {
        public IHttpHandler GetHttpHandler(System.Web.Routing.RequestContext requestContext) => new BundleHandler();
    }

    /// <summary>Serves a bundle at its path (register for "js" and "css" paths, or route them here).</summary>
    public class BundleHandler : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            var bundle = BundleTable.Bundles.GetBundleFor("~" + context.Request.AppRelativeCurrentExecutionFilePath.TrimStart('~'));
            if (bundle == null) { context.Response.StatusCode = 404; return; }
            var response = bundle.GetResponse(context.Server.MapPath);
            context.Response.ContentType = response.ContentType ?? "text/plain";
            context.Response.Write(response.Content);
        }
    }
}
