using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Palmmedia.Common.Ioc {
  /// <summary>
  /// HTTP module for handling per web request lifetimes.
  /// </summary>
  public class UnityPerWebRequestLifetimeModule : IHttpModule {
    /// <summary>
    /// Key to set the items in the current http context.
    /// </summary>
    private static readonly object Key = new object();
    /// <summary>
    /// Kept only as a fallback when HttpContext.Current is null.
    /// </summary>
    private HttpContextBase httpContext;

    public UnityPerWebRequestLifetimeModule(HttpContextBase httpContext) {
      this.httpContext = httpContext;
    }

    /// <summary>
    /// Parameterless form used when ASP.NET creates the module from configuration.
    /// </summary>
    public UnityPerWebRequestLifetimeModule() { }

    /// <summary>
    ///  Gets the <see cref="IDictionary{IPerHttpRequestLifetimeManagerKey,Object}"/> with lifetime manager instances saved in the current HTTP context.
    /// </summary>
    /// <value>The lifetime manager instances stored.</value>
    private IDictionary<UnityPerWebRequestLifetimeManager, object> Instances {
      get {
        //Prefer HttpContext.Current if available to fix problems with asynchcronous pages
        this.httpContext = HttpContext.Current != null
            ? new HttpContextWrapper(HttpContext.Current)
            : this.httpContext;

        // Returns null without a context, so RemoveAllInstances does nothing.
        return this.httpContext != null
            ? GetLifetimeManagerInstances(this.httpContext)
            : null;
      }
    }

    /// <summary>
    /// Inits the module.
    /// </summary>
    /// <param name="context">The context.</param>
    void IHttpModule.Init(HttpApplication context) {
      // Disposes every per-request instance when the request ends; without this module they would
      // only be dropped with Items.
      context.EndRequest += (sender, e) => this.RemoveAllInstances();
    }

    void IHttpModule.Dispose() { }

    /// <summary>
    /// Gets the dictionary with lifetime manager instances.
    /// </summary>
    /// <remarks>The <c>Dictionary</c> will be created if it does not exist in the current context.</remarks>
    /// <param name="httpContext">The HTTP context.</param>
    /// <returns>
    /// The <c>IDictionary</c>
    /// </returns>
    internal static IDictionary<UnityPerWebRequestLifetimeManager, object> GetLifetimeManagerInstances(HttpContextBase httpContext) {
      IDictionary<UnityPerWebRequestLifetimeManager, object> lifetimeManagerValues;

      // Fast path without locking; the check repeats under the lock so two threads cannot both add
      // the dictionary.
      if (httpContext.Items.Contains(Key))
      {
        lifetimeManagerValues = (IDictionary<UnityPerWebRequestLifetimeManager, object>)httpContext.Items[Key];
      }
      else
      {

        bool lockTaken = false;
        try
        {
          // Enter with ref lockTaken guarantees Exit runs only if the lock was actually taken.
          System.Threading.Monitor.Enter(httpContext.Items, ref lockTaken);
          if (httpContext.Items.Contains(Key))
          {
            lifetimeManagerValues = (IDictionary<UnityPerWebRequestLifetimeManager, object>)httpContext.Items[Key];
          }
          else
          {
            lifetimeManagerValues = new Dictionary<UnityPerWebRequestLifetimeManager, object>();
            httpContext.Items.Add(Key, lifetimeManagerValues);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(httpContext.Items);
        }
      }

      return lifetimeManagerValues;
    }

    /// <summary>
    /// Removes all lifetime manager instances.
    /// </summary>
    internal void RemoveAllInstances() {
      IDictionary<UnityPerWebRequestLifetimeManager, object> lifetimeManagerValues = this.Instances;
      if (lifetimeManagerValues != null)
      {
        // Disposes while iterating and clears afterwards; clearing within the loop would
        // invalidate the enumerator.
        foreach (var kvp in lifetimeManagerValues)
        {
          IDisposable disposable = kvp.Value as IDisposable;
          if (disposable != null)
          {
            disposable.Dispose();
          }
        }

        lifetimeManagerValues.Clear();
      }
    }
  }
}
