// Stand-in for Silverlight's System.Windows.Browser (the bridge to the hosting web page). A desktop
// program has no page: the window object holds no script functions, so GetProperty returns null (the
// callers' guarded page calls skip) and Invoke/Eval do nothing; the document address is the start address.
using System;
using System.Collections.Generic;
using System.Net;

namespace System.Windows.Browser
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public sealed class ScriptableMemberAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ScriptableTypeAttribute : Attribute { }

    /// <summary>A script object of the page; here a bag of properties the program set itself.</summary>
    public class ScriptObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public virtual object Invoke(string name, params object[] args)
        {
            return GetProperty(name) is Delegate d ? d.DynamicInvoke(new object[] { args }) : null;
        }

        public object GetProperty(string name)
        {
            object value;
            return _properties.TryGetValue(name, out value) ? value : null;
        }

        public void SetProperty(string name, object value) { _properties[name] = value; }
    }

    public class HtmlWindow : ScriptObject
    {
        public object Eval(string code) { return null; }
        public ScriptObject CreateInstance(string typeName, params object[] args) { return new ScriptObject(); }
        public void Navigate(Uri navigateToUri) { Navigate(navigateToUri, "_self"); }
        public void Navigate(Uri navigateToUri, string target) { System.Diagnostics.Process.Start(navigateToUri.ToString()); }
    }

    public class HtmlDocument : ScriptObject
    {
        public Uri DocumentUri { get; set; } = new Uri("http://localhost/");
        public string Cookies { get; set; } = "";
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
        public static HtmlDocument Document { get; } = new HtmlDocument();
        public static void RegisterScriptableObject(string scriptKey, object instance) { Window.SetProperty(scriptKey, instance); }
    }

    public static class HttpUtility
    {
        public static string HtmlEncode(string html) { return WebUtility.HtmlEncode(html); }
        public static string HtmlDecode(string html) { return WebUtility.HtmlDecode(html); }
        public static string UrlEncode(string url) { return WebUtility.UrlEncode(url); }
        public static string UrlDecode(string url) { return WebUtility.UrlDecode(url); }
    }
}
