/*
 * Sets up the web application at startup. Initialize builds a Unity container from the "unity"
 * configuration section, adds factory registrations for three SignalR hubs, and installs that
 * container as the dependency resolver for both SignalR and MVC. It then configures AutoMapper and
 * the image source that MigraDoc uses, and registers the script and stylesheet bundles, some of
 * whose contents depend on SiteConfiguration.IsSimViewer. Container stays null until Initialize
 * has run, so anything that resolves from it, such as the web service's parameterless constructor,
 * needs Initialize to be called first.
 */
namespace Dramevan.Web
{
    using System;
    using System.Web.Mvc;
    using System.Web.Routing;
    using System.Linq.Expressions;
    using System.Configuration;
    using Microsoft.AspNet.SignalR;
    using Microsoft.Practices.Unity.Configuration;
    using Unity;
    using Unity.Lifetime;
    using Unity.Injection;
    using Microsoft.Web.Optimization;
    using Unity.Mvc4;
    using Dramevan.Web.Helpers;
    using Dramevan.Web.Service;
    using Dramevan.Web.Helpers.Comments;

    public static class Bootstrapper
    {
        /// <summary>
        /// Set only by Initialize; it is null before that call.
        /// </summary>
        public static IUnityContainer Container { get; private set; }

        public static void Initialize()
        {
            // The container has to exist before the next two lines, because both resolvers wrap
            // it.
            Container = BuildUnityContainer();
            GlobalHost.DependencyResolver = new SignalRUnityDependencyResolver(Container);
            DependencyResolver.SetResolver(new UnityDependencyResolver(Container));
            AutoMapperConfigurator.Configure();
            // Assigns a static, process-wide image source for MigraDoc, backed by ImageSharp with
            // RGBA32 pixels, so that PDF documents built later can load images.
            MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.ImageSourceImpl = new PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();

            // Every JavaScript bundle gets the first type as its transform, and every CSS bundle
            // gets the second.
            ConfigureBundles(typeof(Dramevan.Web.Optimization.JavaScriptTransform), typeof(Dramevan.Web.Optimization.CssImageEmbedTransform));
        }

        private static IUnityContainer BuildUnityContainer()
        {
            var container = new UnityContainer();

            // If the "unity" section is absent, GetSection returns null and the Configure call
            // throws.
            var section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            section.Configure(container);

            // These come after the configuration section, so they replace any registration it made
            // for the same hub types. Each resolve runs the hub's static factory, and
            // PerResolveLifetimeManager shares an instance only within a single resolve graph.
            container.RegisterType<CommentsHub>(new PerResolveLifetimeManager(), new InjectionFactory(CommentsHub.CreateCommentsHub));
            container.RegisterType<DirectoryHub>(new PerResolveLifetimeManager(), new InjectionFactory(DirectoryHub.CreateDirectoryHub));
            container.RegisterType<ServerStatusHub>(new PerResolveLifetimeManager(), new InjectionFactory(ServerStatusHub.CreateServerStatusHub));

            return container;
        }

        /// <summary>
        /// Each bundle is served under its own virtual path, and its files are combined in the
        /// order they are added, so a script that depends on jQuery must be added after jQuery.
        /// </summary>
        private static void ConfigureBundles(Type javascriptType, Type cssType)
        {
            var bundle = new Bundle("~/js", javascriptType);
            bundle.AddFile("~/Scripts/jquery-1.7.1.js");
            bundle.AddFile("~/Scripts/jquery.unobtrusive-ajax.min.js");
            bundle.AddFile("~/Scripts/jquery-ui-1.8.16.js");
            bundle.AddFile("~/Scripts/jquery.validate.min.js");
            bundle.AddFile("~/Scripts/jquery.validate.unobtrusive.min.js");
            bundle.AddFile("~/Scripts/jquery.silverlight.js");
            bundle.AddFile("~/Scripts/jquery.dateFormat.js");
            bundle.AddFile("~/Scripts/Routing/JsRouting.js");
            bundle.AddFile("~/Scripts/Notification.js");

            // SimViewer builds add the multiselect and SimViewer scripts; other builds add the
            // account, query-parsing and Silverlight scripts in their place.
            if (SiteConfiguration.IsSimViewer)
            {
                bundle.AddFile("~/Scripts/jquery.multiselect.min.js");
                bundle.AddFile("~/Scripts/SimViewer/SimViewer.js");
            }
            else
            {
                bundle.AddFile("~/Scripts/Account/Account.js");
                bundle.AddFile("~/Scripts/jquery.parsequery.js");
                bundle.AddFile("~/Scripts//Silverlight.js");                
            }

            bundle.AddFile("~/Scripts/modernizr-2.5.3.js");
            bundle.AddFile("~/Scripts/Site.js");
            bundle.AddFile("~/Scripts/jquery.cookie.js");
            bundle.AddFile("~/Scripts/Shared/ResizeSilverlight.js");            
            // The SignalR client script is also listed in ~/configurationJs and ~/commentJs, and
            // each of those bundles carries its own copy.
            bundle.AddFile("~/Scripts/jquery.signalR-1.1.3.min.js");
            BundleTable.Bundles.Add(bundle);

            var cssBundle = new Bundle("~/css", cssType);            
            cssBundle.AddFile("~/Content/Site.css");
            cssBundle.AddFile("~/Content/Account.css");
            cssBundle.AddFile("~/Content/themes/base/jquery-ui.css");
            cssBundle.AddFile("~/Content/Notification.css");

            // The main CSS bundle gets SimViewer.css only in SimViewer builds, while ~/splashCss
            // includes it in every build.
            if (SiteConfiguration.IsSimViewer)
            {
                cssBundle.AddFile("~/Content/SimViewer.css");
            }

            BundleTable.Bundles.Add(cssBundle);

            // Each bundle from here on serves one page area. Shared stylesheets such as
            // jquery-ui.css are repeated because every bundle is served on its own.
            var splashCssBundle = new Bundle("~/splashCss", cssType);
            splashCssBundle.AddFile("~/Content/themes/base/jquery-ui.css");
            splashCssBundle.AddFile("~/Content/jquery.multiselect.css");
            splashCssBundle.AddFile("~/Content/SimViewer.css");
            splashCssBundle.AddFile("~/Content/Notification.css");
            BundleTable.Bundles.Add(splashCssBundle);

            var configurationCssBundle = new Bundle("~/configurationCss", cssType);
            configurationCssBundle.AddFile("~/Content/Configuration.css");
            configurationCssBundle.AddFile("~/Content/themes/base/jquery-ui.css");
            BundleTable.Bundles.Add(configurationCssBundle);

            var licenseCssBundle = new Bundle("~/licenseCss", cssType);
            licenseCssBundle.AddFile("~/Content/License.css");
            BundleTable.Bundles.Add(licenseCssBundle);

            var configurationJsBundle = new Bundle("~/configurationJs", javascriptType);           
            configurationJsBundle.AddFile("~/Scripts/jquery.signalR-1.1.3.min.js");            
            configurationJsBundle.AddFile("~/Scripts/Configuration/Configuration.js");
            configurationJsBundle.AddFile("~/Scripts/configuration/FindDeviceHandlers.js");
            BundleTable.Bundles.Add(configurationJsBundle);

            var userAdministrationCssBundle = new Bundle("~/userAdministrationCss", cssType);
            userAdministrationCssBundle.AddFile("~/Content/UserAdministration.css");
            BundleTable.Bundles.Add(userAdministrationCssBundle);
            
            var commentCssBundle = new Bundle("~/commentCss", cssType);
            commentCssBundle.AddFile("~/Content/Comment.css");
            commentCssBundle.AddFile("~/Content/themes/base/jquery-ui.css");
            BundleTable.Bundles.Add(commentCssBundle);

            var commentJsBundle = new Bundle("~/commentJs", javascriptType);
            commentJsBundle.AddFile("~/Scripts/jquery.signalR-1.1.3.min.js");
            commentJsBundle.AddFile("~/Scripts/Comment/Comment.js");
            BundleTable.Bundles.Add(commentJsBundle);
            
            var userAdministrationJsBundle = new Bundle("~/userAdministrationJs", javascriptType);            
            userAdministrationJsBundle.AddFile("~/Scripts/Account/UserAdministration.js");
            BundleTable.Bundles.Add(userAdministrationJsBundle);

            var advancedSearchCssBundle = new Bundle("~/advancedSearchCss", cssType);
            advancedSearchCssBundle.AddFile("~/Content/Simulation.css");
            advancedSearchCssBundle.AddFile("~/Content/Search.css");
            BundleTable.Bundles.Add(advancedSearchCssBundle);

            // The advanced search bundles contain the same Simulation files as the simple search
            // bundles, plus the search-specific ones.
            var advancedSearchJsBundle = new Bundle("~/advancedSearchJs", javascriptType);
            advancedSearchJsBundle.AddFile("~/Scripts/Simulation/Simulation.js");
            advancedSearchJsBundle.AddFile("~/Scripts/Search/AdvancedSearch.js");            
            BundleTable.Bundles.Add(advancedSearchJsBundle);
            
            var simpleSearchCssBundle = new Bundle("~/simpleSearchCss", cssType);
            simpleSearchCssBundle.AddFile("~/Content/Simulation.css");
            BundleTable.Bundles.Add(simpleSearchCssBundle);

            var simpleSearchJsBundle = new Bundle("~/simpleSearchJs", javascriptType);
            simpleSearchJsBundle.AddFile("~/Scripts/Simulation/Simulation.js");
            BundleTable.Bundles.Add(simpleSearchJsBundle);

            var cleanupCssBundle = new Bundle("~/cleanupCss", cssType);
            cleanupCssBundle.AddFile("~/Content/Cleanup.css");
            BundleTable.Bundles.Add(cleanupCssBundle);

            var cleanupJsBundle = new Bundle("~/cleanupJs", javascriptType);
            cleanupJsBundle.AddFile("~/Scripts/Cleanup/Cleanup.js");
            BundleTable.Bundles.Add(cleanupJsBundle);
        }
    }
}
