using System;
using System.Collections.Generic;
using System.Web;

namespace Dramevan.Web.Helpers.LifetimeManagers
{
    /// <summary>
    /// A lifetime manager that defines when an object in an application should be destroyed. It means, it prevernt object singelton in session
    /// Its usig to fix "ObjectContext instance has been disposed and can no longer be used for operations that require a connection."
    /// This error sometimes occur when restarting IIS
    /// http://unity.codeplex.com/wikipage?title=Lifetime%20Managers
    /// http://stackoverflow.com/questions/4118364/strange-intermittent-objectcontext-instance-has-been-diposed-error/9712776#9712776
    /// </summary>
    public class UnityPerWebRequestLifetimeManager : Unity.Lifetime.LifetimeManager, Unity.Lifetime.ITypeLifetimeManager
    {
        /// <summary>
        /// Used only when HttpContext.Current is null.
        /// </summary>
        private HttpContextBase httpContext; // Response from http://unity.codeplex.com/discussions/343180

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="httpContext"></param>
        public UnityPerWebRequestLifetimeManager(HttpContextBase httpContext)
        {
            this.httpContext = httpContext;
        }

        /// <summary>
        /// Default Ctor
        /// </summary>
        public UnityPerWebRequestLifetimeManager() : this(new HttpContextWrapper(HttpContext.Current)) { }
        
        /// <summary>
        /// /Gets the backing store for this instance. Each lifetime manager instance requires its own backing store.
        /// </summary>
        private IDictionary<UnityPerWebRequestLifetimeManager, object> BackingStore
        {
            // Prefers the live request context over the one passed at construction, so a manager
            // built outside a request still resolves to the current request's store.
            get
            {
                // set the context here in case it's null since there is no default constructor
                HttpContextBase context = (HttpContext.Current != null) ? new HttpContextWrapper(HttpContext.Current) : this.httpContext;

                // A single store is shared per request and keyed by manager instance, so each
                // registration keeps its own value.
                return UnityPerWebRequestLifetimeModule.GetLifetimeManagerInstances(context);
            }
        }

        /// <summary>
        /// Gets or sets the value for this instance in the backing store.
        /// </summary>
        private object Value
        {
            get
            {
                IDictionary<UnityPerWebRequestLifetimeManager, object> backingStore = this.BackingStore;

                // A missing entry reads as null, and GetValue maps that to NoValue.
                if (!backingStore.ContainsKey(this))
                {
                    return null;
                }

                return backingStore[this];
            }

            set
            {
                IDictionary<UnityPerWebRequestLifetimeManager, object> backingStore = this.BackingStore;

                if (backingStore.ContainsKey(this))
                {
                    object existingValue = backingStore[this];

                    // Setting the same instance again does nothing. Only a different value
                    // disposes the previous one.
                    if (!object.ReferenceEquals(value, existingValue))
                    {
                        if (existingValue is IDisposable)
                        {
                            ((IDisposable)existingValue).Dispose();
                        }

                        // Remove on null transitional value
                        if (value == null)
                        {
                            // Null removes the entry instead of storing null, after the old value
                            // has been disposed.
                            backingStore.Remove(this);
                            return;
                        }

                        backingStore[this] = value;
                    }
                }
                else if (value != null)
                {
                    // Front end performs a get before setting a new value
                    // otherwise this could potentially be a redundant remove
                    backingStore.Add(this, value);
                }
            }
        }

        /// <summary>
        /// Each created manager is a new instance and so gets its own slot in the per-request
        /// store.
        /// </summary>
        protected override Unity.Lifetime.LifetimeManager OnCreateLifetimeManager() => new UnityPerWebRequestLifetimeManager();

        public override object GetValue(Unity.Lifetime.ILifetimeContainer container = null)
        {
            return this.Value ?? NoValue; // Unity 5: nothing stored yet
        }

        public override void SetValue(object newValue, Unity.Lifetime.ILifetimeContainer container = null)
        {
            this.Value = newValue;
        }

        public override void RemoveValue(Unity.Lifetime.ILifetimeContainer container = null)
        {
            // Goes through the setter, so the stored value is disposed if it implements
            // IDisposable.
            this.Value = null;
        }
    }

    /// <summary>
    /// Module to use with the per web request lifetime manager.
    /// </summary>
    public class UnityPerWebRequestLifetimeModule : IHttpModule
    {
        private HttpContextBase httpContext;

        /// <summary>
        /// Locking object.
        /// </summary>
        private static readonly object Key = new object();

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="httpContext"></param>
        public UnityPerWebRequestLifetimeModule(HttpContextBase httpContext)
        {
            this.httpContext = httpContext;
        }

        /// <summary>
        /// Default Ctor
        /// </summary>
        public UnityPerWebRequestLifetimeModule() { }
        
        /// <summary>
        /// Keeps the latest live context. Returns null when there is no current request and no
        /// context was passed in.
        /// </summary>
        private IDictionary<UnityPerWebRequestLifetimeManager, object> Instances
        {
            get
            {
                // set the context here in case it's null since there is no default constructor
                this.httpContext = (HttpContext.Current != null) ? new HttpContextWrapper(HttpContext.Current) : this.httpContext;

                if (this.httpContext != null)
                {
                    return GetLifetimeManagerInstances(this.httpContext);
                }

                return null;
            }
        }

        void IHttpModule.Init(HttpApplication context)
        {
            // At the end of every request, all stored values are disposed and the store is
            // emptied.
            context.EndRequest += (sender, e) =>
            {
                this.RemoveAllInstances();
            };
        }

        void IHttpModule.Dispose()
        {
            // do nothing
        }

        internal static IDictionary<UnityPerWebRequestLifetimeManager, object> GetLifetimeManagerInstances(HttpContextBase httpContext)
        {
            // Double-checked creation. The first check skips the lock when the store exists, and
            // the second stops two threads from both adding under Key, where Items.Add would throw
            // on the duplicate.
            if (httpContext.Items.Contains(Key))
            {
                return (IDictionary<UnityPerWebRequestLifetimeManager, object>)httpContext.Items[Key];
            }

            lock (httpContext.Items)
            {
                if (httpContext.Items.Contains(Key))
                {
                    return (IDictionary<UnityPerWebRequestLifetimeManager, object>)httpContext.Items[Key];
                }

                var dictionary = new Dictionary<UnityPerWebRequestLifetimeManager, object>();

                httpContext.Items.Add(Key, dictionary);

                return dictionary;
            }
        }

        internal void RemoveAllInstances()
        {
            IDictionary<UnityPerWebRequestLifetimeManager, object> instances = this.Instances;
            if (instances != null)
            {
                foreach (KeyValuePair<UnityPerWebRequestLifetimeManager, object> pair in instances)
                {
                    IDisposable dispose = pair.Value as IDisposable;
                    if (dispose != null)
                    {
                        dispose.Dispose();
                    }
                }

                // Cleared after disposal, so later reads in this context start empty.
                instances.Clear();
            }
        }
    }
}
