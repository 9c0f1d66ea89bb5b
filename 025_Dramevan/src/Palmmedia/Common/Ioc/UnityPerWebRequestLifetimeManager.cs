using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Unity;
using Unity.Lifetime;

namespace Palmmedia.Common.Ioc {
  /// <summary>
  /// Unity lifetime manager keeping one instance per HTTP request in HttpContext.Items; the module
  /// disposes those instances at EndRequest.
  /// </summary>
  public class UnityPerWebRequestLifetimeManager : LifetimeManager, ITypeLifetimeManager {
    private HttpContextBase httpContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="UnityPerWebRequestLifetimeManager"/> class.
    /// </summary>
    public UnityPerWebRequestLifetimeManager(HttpContextBase httpContext) {
      this.httpContext = httpContext;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnityPerWebRequestLifetimeManager"/> class.
    /// </summary>
    public UnityPerWebRequestLifetimeManager()
        : this(new HttpContextWrapper(HttpContext.Current)) {
    }

    /// <summary>
    /// Gets the <see cref="IDictionary{IPerHttpRequestLifetimeManagerKey,Object}"/> with lifetime manager instances.
    /// </summary>
    /// <value>The backing store.</value>
    private IDictionary<UnityPerWebRequestLifetimeManager, object> BackingStore {
      // The current context is re-read on every access; the constructor's context is used only
      // when HttpContext.Current is null, for example on a background thread.
      get {
        //Prefer HttpContext.Current if available to fix problems with asynchcronous pages
        HttpContextBase context = HttpContext.Current != null
            ? new HttpContextWrapper(HttpContext.Current)
            : this.httpContext;

        // The manager itself is the dictionary key, so each registration gets its own slot within
        // a request.
        return UnityPerWebRequestLifetimeModule.GetLifetimeManagerInstances(context);
      }
    }

    /// <summary>
    /// Gets or sets the value fot the current <c>HttpContext</c>.
    /// </summary>
    /// <value>The value.</value>
    private object Value {
      get {
        IDictionary<UnityPerWebRequestLifetimeManager, object> backingStore = this.BackingStore;

        if (!backingStore.ContainsKey(this))
        {
          return null;
        }

        return backingStore[this];
      }

      set {
        IDictionary<UnityPerWebRequestLifetimeManager, object> backingStore = this.BackingStore;

        // Replacing a stored value disposes the old one unless the same reference is set again.
        if (backingStore.ContainsKey(this))
        {
          object oldValue = backingStore[this];

          if (!object.ReferenceEquals(value, oldValue))
          {
            IDisposable disposable = oldValue as IDisposable;

            if (disposable != null)
            {
              disposable.Dispose();
            }

            // Setting null removes the slot, so GetValue returns null and Unity builds a new
            // instance.
            if (null == value)
            {
              backingStore.Remove(this);
            }
            else
            {
              backingStore[this] = value;
            }
          }
        }
        else
        {
          // A null value with no existing slot changes nothing.
          if (null != value)
          {
            backingStore.Add(this, value);
          }
        }
      }
    }

    /// <summary>
    /// Retrieves a value from the backing store associated with this <see cref="LifetimeManager"/>.
    /// </summary>
    /// <returns>The desired object.</returns>
    protected override Unity.Lifetime.LifetimeManager OnCreateLifetimeManager() => new UnityPerWebRequestLifetimeManager();

    public override object GetValue(Unity.Lifetime.ILifetimeContainer container = null) {
      return this.Value;
    }

    /// <summary>
    /// Stores the given value in the backing store for retrieval later.
    /// </summary>
    /// <param name="newValue">The object being stored.</param>
    public override void SetValue(object newValue, Unity.Lifetime.ILifetimeContainer container = null) {
      this.Value = newValue;
    }

    /// <summary>
    /// Removes the given object from the backing store.
    /// </summary>
    public override void RemoveValue(Unity.Lifetime.ILifetimeContainer container = null) {
      this.Value = null;
    }
  }
}
