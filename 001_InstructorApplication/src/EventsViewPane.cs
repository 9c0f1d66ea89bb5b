using ElteNo;
using System;
using System.Windows;
using System.Windows.Forms;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;
using ElteNoWPF;
using ElteNoWPF.EventViews;
using NetClientLib;
using NetRpcLib;

namespace InstructorApplication
{
    class EventsViewPane : PaneBase, IParameterContainer, IPaneContent
    {
        private ElteNoWPF.EventViews.EventsView_VM content;
        public object Content { get { return content; } }

        public EventsViewPane()
        {
            // The handler reads content, which is created on the next line; a message arriving in
            // between would find it null.
            ZalrevelUtil.Messenger.Subscribe<TriggerEvent>(HandleTriggerEvent);

            content = new ElteNoWPF.EventViews.EventsView_VM();
            content.EventOccurred += EventOccurred;
            content.RequestClose += vm_RequestClose;

            // Set last, so a missing translation throws only after the view model is wired up.
            ContentId = "EventsView";
        }

        private void HandleTriggerEvent(TriggerEvent ev)
        {
            // A trigger without an id is ignored.
            if (string.IsNullOrEmpty(ev.EventId))
                return;

            // Forwarded straight to the simulator only when the view could not trigger it itself
            // and the sender asked for unset events.
            if (!content.TriggerEvent(ev.EventId) && ev.IsUnsetEvent)
            {
                //NOTE - event gets registered, but not shown in event view if it isn't in the log view
                //(But then it must be triggered by inside the log, and then the event will also be registered)
                EventValue eventValue = new EventValue();
                eventValue.eventId = ev.EventId;
                NetClientManager.sGet().eventOccurred(eventValue);
            }
        }

        public void SessionStarting()
        {
            // Emptying the XML clears the event view for the new session.
            content.XML = "";
        }

        /// <summary>
        /// This method only exists because there is a bug where the general settings depends on the custom event settings (e.g. custom column), but are called after the custom events configured.
        /// This causes the look to be wrong when starting a session for the first time.
        /// Fixed by calling ReloadEvents again when starting a session from the INSTRUCTOR.cs
        /// </summary>
        public void ReloadEvents()
        {
            content.ReloadEvents();
        }

        void vm_RequestClose()
        {
        }

        public void SetPaused(bool paused)
        {
            // Custom events are enabled whether the session is paused or not; only IsPaused
            // follows the argument.
            content.IsCustomEnabled = true;
            content.IsPaused = paused;
        }

        public void ConnectionObtained(NetClientLib.INetClient con)
        {
            //Intentionally blank
        }

        public void SetupParameters()
        {
            content.SetupParameters();
        }


        public void PrepareToClose()
        {
            content.PrepareToClose();
        }

        public void LanguageUpdated()
        {
            content.LanguageUpdated();
        }

        public void EventOccurred(Event_VM eventNode)
        {
            string eventId = eventNode.Id;
            var eventType = eventNode.EventType;

            switch (eventType)
            {
                case "Event":
                case "event_":
                    {
                        EventValue eventValue = new EventValue();
                        eventValue.eventId = eventId;

                        // A key of 0 means there is no checkable node to tick, so the event is
                        // sent as a plain occurrence.
                        if (eventNode.Key != 0 && eventNode.Checkable)
                        {
                            NetClientManager.sGet().eventChecked(eventNode.Key, eventValue);
                        }
                        else
                        {
                            NetClientManager.sGet().eventOccurred(eventValue);
                        }

                        break;
                    }
                case "DrugEvent":
                    {
                        //There are no DrugEvents in any of the XML files. We have a DrugEvent only if the an event has been saved to the log and 
                        //then loaded back
                        //Drug events are special. Will popup the window independent of Manikin state

                        var vi = new Zalrevel.ScenarioFileLib.AnyViewItemType();
                        ValueEvent_Drug_VM valueEvent = null;
                        // A node loaded from the log carries XML and is rebuilt from it; otherwise
                        // the node itself must be a drug view model. If neither applies,
                        // valueEvent stays null and the next steps throw.
                        if (eventNode.Xml != null)
                        {
                            vi.FromXml(eventNode.Xml);
                            valueEvent = new ValueEvent_Drug_VM(vi.DrugEvent);
                        }
                        else if (eventNode is ValueEvent_Drug_VM)
                            valueEvent = eventNode as ValueEvent_Drug_VM;

                        var dlg = WindowManager.CreateDialog(valueEvent);
                        // The stop-administration path sends the event and breaks without showing
                        // the dialog created above.
                        if (valueEvent.StopAdmin)
                        {
                            //this must be sent after Show dialog, but before close - otherwise the method failes by hangin all GUI
                            UnifiedDrugAdministration uda = new UnifiedDrugAdministration();
                            uda.drugEvent = valueEvent.Drug;
                            // Only the first route is used, so Routes must not be empty here.
                            uda.route = valueEvent.Routes[0].Route; //HACK: Should be set by click event
                            uda.isoDose = 0; //Zero dose means remain at the current dosage level - like many other of the fields in the drug event, this field is primarily for future use by the Manikin Contained Application
                            uda.doseAndUnitAsRegistered = "";
                            uda.capTotalSeconds = 0; // means use drug event settings
                            if (eventNode.Key != 0 && eventNode.Checkable)
                            {
                                NetClientManager.sGet().drugEventChecked(eventNode.Key, uda);
                            }
                            else
                            {
                                NetClientManager.sGet().drugEventOccurred(uda);
                            }
                            break;
                        }

                        // Closing is left to the view model, which closes the dialog and returns
                        // true.
                        valueEvent.RequestClose += () =>
                        {
                            dlg.Close();
                            return true;
                        };

                        dlg.ShowDialog();

                        // The drug is registered only when the dialog ends with a positive result.
                        if (valueEvent.Result == true)
                            valueEvent.RegisterEvent(); 
                        break;
                    }
                case "StringEvent":
                case "BoolEvent":
                case "IntEvent":
                case "DoubleEvent":
                case "CompositeViewItem":
                case "EnumEvent":
                    // Auto-set events are registered without asking the user for a value.
                    if (eventNode.AutoSet)
                        eventNode.RegisterEvent();
                    else
                    {
                        var valueEvent = ValueEventFactory.Parse(eventNode.Xml);
                        valueEvent.SetupParameters();

                        var dlg = WindowManager.CreateDialog(valueEvent);
                        valueEvent.RequestClose += () =>
                        {
                            dlg.Close();
                            return true;
                        };

                        // Non-editable values still pass through Show and Close so the dialog maps
                        // its resources, and then count as accepted.
                        if (!valueEvent.IsUserChangeable)
                        {
                            //Just like jira 944 we need to invoke the resource map again to map resources
                            dlg.Show();
                            dlg.Close();
                            valueEvent.Result = true;
                        }
                        else
                        {
                            dlg.ShowDialog();
                        }

                        if (valueEvent.Result == true)
                            valueEvent.RegisterEvent();
                    }

                    break;
                default:
                    break;
            }
        }

        public void UpdateGUIFromCapabilities()
        {
        }

        public void SetDynamicEventView(bool isDynamicEventView)
        {
            content.IsDynamicView = isDynamicEventView;
        }

        /// <summary>
        /// The events view stays unlocked whatever the main window lock is.
        /// </summary>
        public override void UpdateGUILock()
        {
            IsGUILocked = false;
        }
    }
}
