/*
 * Wraps mDNS (Bonjour) service browsing behind a small base class with Connect, Disconnect, a
 * service list and two parameterless events. The base class does nothing: Connect fails and the
 * list is empty. Bonjour overrides it by first checking the local Bonjour Windows service and
 * offering, through message boxes, to install or start it. It then creates an mDNS browser for the
 * given service names and forwards that browser's add, change, remove and polling-completed
 * callbacks. The add, change and remove callbacks all become the Changed event, and polling
 * completion becomes SearchCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MDNSServices;
using CSharp.Library.Enums;

namespace Dramevan.Web.Helpers.Discovery
{
    /// <summary>
    /// Null-object default: a subclass that fails to connect still answers with an empty list and
    /// raises nothing.
    /// </summary>
    internal class BonjourBase 
    {
        #region events

        public event System.Action Changed;

        public event System.Action SearchCompleted;
        #endregion

        /// <summary>
        /// Returns whether browsing was set up; the base always reports failure.
        /// </summary>
        public virtual bool Connect()
        {
            return false;
        }
        
        public virtual void Disconnect()
        {
        }

        /// <summary>
        /// Returns a fresh empty dictionary on each call, so callers can enumerate without a null
        /// check.
        /// </summary>
        public virtual Dictionary<string, MDNSServices.MDNSServiceItem> ServiceList
        {
            get { return new Dictionary<string, MDNSServices.MDNSServiceItem>(); }
        }
        
        protected void LogEvent(string message) {
			CSharp.Library.Log.Logger.Instance.LogTrace(LogFilter.FilterMasterBonjour, message);
		}

        /// <summary>
        /// The events carry no arguments, so handlers must re-read ServiceList to learn what
        /// changed.
        /// </summary>
        protected void RaiseChanged()
        {
            if (Changed != null)
            {
                Changed();
            }
        }

        protected void RaisePollingCompleted()
        {
            if (SearchCompleted != null)
            {
                SearchCompleted();
            }
        }
    }

    /// <summary>
    /// Keys of ServiceList come from the mDNS browser; BonjourDiscovery classifies them by whether
    /// they contain a service-type string.
    /// </summary>
    internal class Bonjour : BonjourBase
    {
        private IMDNSService service;
        private List<String> serviceNames;
        
        public Bonjour(List<String> serviceNames)
        {
            this.serviceNames = serviceNames;
        }
        
        /// <summary>
        /// UI prompts block the calling thread, so Connect must run where a WPF message box can be
        /// shown.
        /// </summary>
        public override bool Connect()
        {
            try
            {
                //-- check to see if it's installed, started, or not running.
                switch (HandleService.getStatus)
                {
                    // If the user cancels either prompt, or the install does not take, Connect
                    // still goes on to create the browser below. Only a start error reported by
                    // startService makes it return false early.
                    case HandleService.ServiceStatus_t.NotInstalled:
                        {
                            if (System.Windows.MessageBox.Show(Dramevan.Shared.AppResources.BonjourNotInstalled, Dramevan.Shared.AppResources.BonjourService, System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                            {
                                HandleService.installService();
                            }
                        }
                        break;
                    case HandleService.ServiceStatus_t.Stopped:
                        {
                            if (System.Windows.MessageBox.Show(Dramevan.Shared.AppResources.BonjourIsStopped, Dramevan.Shared.AppResources.BonjourService, System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                            {
                                // A null return means the service started; any other string is the
                                // error text shown to the user.
                                string errorMsg = HandleService.startService();
                                if (errorMsg != null)
                                {
                                    System.Windows.MessageBox.Show(Dramevan.Shared.AppResources.BonjourFailedToStart + string.Format(": {0}", errorMsg), Dramevan.Shared.AppResources.BonjourService, System.Windows.MessageBoxButton.OK);
                                    return false;
                                }
                            }
                        }
                        break;
                }

                // Handlers are attached only after creation; the returned true means the browser
                // was built, not that any service was found.
                service = MDNSServiceFactory.CreateService(serviceNames);
                service.LogEvent += new Action<string>(LogEvent);
                service.AddedService += new AddedService(this.AddedService);
                service.ChangedService += new ChangedService(this.ChangedService);
                service.RemovedService += new RemovedService(this.RemovedService);
                service.PollingCompleted += new PollingCompleted(this.PollingCompleted);
                return true;
            }
            catch (Exception e)
            {
                // Any exception during the checks or setup is logged, shown to the user and turned
                // into a false result rather than rethrown.
                CSharp.Library.Log.Logger.Instance.LogException(e, Dramevan.Shared.AppResources.BonjourException);
                System.Windows.MessageBox.Show(Dramevan.Shared.AppResources.BonjourException + string.Format(": {0}", e.ToString()), Dramevan.Shared.AppResources.BonjourService, System.Windows.MessageBoxButton.OK);
            }
            return false;
        }

        /// <summary>
        /// Add, change and remove are all collapsed into one Changed notification; the name and
        /// args are dropped.
        /// </summary>
        private void RemovedService(object sender, String name) {
            RaiseChanged();
        }

        private void ChangedService(object sender, MDNSServiceArgs eventArgs) {
            RaiseChanged();
        }

        private void AddedService(object sender, MDNSServiceArgs eventArgs) {
            RaiseChanged();
        }

        private void PollingCompleted(object sender, EventArgs args)
        {
            RaisePollingCompleted();
        }

        public override void Disconnect()
        {
            try
            {
                if (service != null)
                {
                    // Removal uses new delegate instances; this works because delegates compare
                    // equal when their target and method match.
                    service.AddedService -= new AddedService(this.AddedService);
                    service.ChangedService -= new ChangedService(this.ChangedService);
                    service.RemovedService -= new RemovedService(this.RemovedService);
                    service.PollingCompleted -= new PollingCompleted(this.PollingCompleted);
                    service.Disconnect();
                }
            }
            catch (Exception e)
            {
                // Failures while disconnecting are only logged, so Stop callers never see an
                // exception from here.
                CSharp.Library.Log.Logger.Instance.LogException(e, "Disconnecting from Bonjour failed");
            }
        }

        /// <summary>
        /// Before a successful Connect there is no browser, so an empty dictionary is returned
        /// instead.
        /// </summary>
        public override Dictionary<string, MDNSServices.MDNSServiceItem> ServiceList
        {
            get
            {
                if (service != null)
                {
                    return service.ServiceList;
                }
                else
                {
                    return new Dictionary<string, MDNSServices.MDNSServiceItem>();
                }
            }
        }
    }
}
