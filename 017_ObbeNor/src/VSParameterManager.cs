/*
 * Caches the latest value of every VSParameterEnum reported over a VsComLibPort bridge connection
 * and forwards writes and events to the bridge. The methods marked as client callback handlers set
 * Status and write into the cache through the string indexer, which maps names to enum values and
 * raises ParameterChanged. Register chooses which parameters the bridge is asked to watch.
 * SetOnServer and EmitEventToServer turn values into strings and write them to named bridge
 * parameters. The cache is pre-filled with null for every named enum value, so a parameter that
 * was never reported reads as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VsComLibPort;

namespace ObbeNor
{
    class VSParameterManager
    {
        public event Action<Object, VSConnectionStatus> StatusChanged;
        private VSConnectionStatus status;
        /// <summary>
        /// The setter raises StatusChanged only when the value actually changes, so repeated
        /// connect callbacks give a single event.
        /// </summary>
        public VSConnectionStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status == value) return; 
                status = value;
                if (StatusChanged != null) StatusChanged(this, status);
            }
        }

        public event Action<Object, VSParameterEnum, Object> ParameterChanged;
        
        private VsComLibPort.NetworkClient vsClient;
        private VsComLibPort.ParameterControllerList parameterControllerList;
        
        /// <summary>
        /// Holds one entry per named enum value from construction onwards; the setters only replace
        /// values, except for unnamed values, which they add.
        /// </summary>
        private Dictionary<VSParameterEnum, Object> parameters;

        public VSParameterManager(VsComLibPort.NetworkClient vsClient, VsComLibPort.ParameterControllerList parameterController)
        {
            this.vsClient = vsClient;
            
            this.parameterControllerList = parameterController;

            parameters = new Dictionary<VSParameterEnum, object>();
            foreach (VSParameterEnum v in Enum.GetValues(typeof(VSParameterEnum)))
            {
                parameters.Add(v, null);
            }
        }

        public void SetOnServer(VSParameterEnum parEnum, string val) 
        { 
            Log.Info("SetOnServer: {0} {1}", parEnum.ToString(), val); 
            SendBridgeVS2Parameter(parEnum.ToString(), val); 
        }
        /// <summary>
        /// A bool is sent as the text "True" or "False", and an int by its ToString form.
        /// </summary>
        public void SetOnServer(VSParameterEnum parEnum, bool val) 
        {
            Log.Info("SetOnServer: {0} {1}", parEnum.ToString(), val); 
            SendBridgeVS2Parameter(parEnum.ToString(), val ? "True" : "False"); 
        }
        public void SetOnServer(VSParameterEnum parEnum, int val) 
        { 
            Log.Info("SetOnServer: {0} {1}", parEnum.ToString(), val); 
            SendBridgeVS2Parameter(parEnum.ToString(), val.ToString()); 
        }
        public void EmitEventToServer(VSParameterEnum parEnum) 
        { 
            Log.Info("EmitEventToServer: {0}", parEnum.ToString()); 
            EmitBridgeVS2Event(parEnum.ToString()); 
        }
		
		/// <summary>
		/// Clears the composite value before setting it, so only this name/value pair is in it when
		/// the commit is made.
		/// </summary>
		private void SendBridgeVS2Parameter(String name, String value)
		{
			Parameter paraSet = parameterControllerList.getBridgeController(vsClient).getParameterReference("BridgeVS2ParameterToManikin");
			paraSet.clearCompositeValues();
		    paraSet.setCompositeValue(name, value);
		    paraSet.commitCompositeValues();
		}
		
		/// <summary>
		/// An event is sent by setting its name to true on the bridge event parameter.
		/// </summary>
		private void EmitBridgeVS2Event(String name)
		{
			Parameter paraSet = parameterControllerList.getBridgeController(vsClient).getParameterReference("BridgeVS2EventToManikin");
		    paraSet.setValue(name, true);
		}

        public Object this[VSParameterEnum parEnum]
        {
            get
            {
                Object val;
                // TryGetValue misses only for an enum value that was never added, such as an
                // unnamed integer cast, and those give null.
                if (parameters.TryGetValue(parEnum, out val))
                {
                    return val;
                }
                else
                {
                    return null;
                }
            }
            // Unlike Status, this setter raises ParameterChanged on every assignment, even if the
            // value has not changed.
            set
            {
                parameters[parEnum] = value;
                if (ParameterChanged != null) ParameterChanged(this, parEnum, value);
            }
        }
        public Object this[String parString]
        {
            get
            {
                VSParameterEnum parEnum;
                // Enum.TryParse is case-sensitive and also accepts numeric text, so "5" maps to
                // the value 5 even if no member has that number.
                if (Enum.TryParse(parString, out parEnum))
                {
                    return this[parEnum];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                VSParameterEnum parEnum;
                // A name that does not parse is logged and dropped, and no ParameterChanged is
                // raised.
                if (!Enum.TryParse(parString, out parEnum))
                {
                    Log.Info("Unable to parse parameter '{0}'", parString);
                    return;
                }
                this[parEnum] = value;
            }
        }
        
        /// <summary>
        /// Joins the watched names with commas and skips values of 1000 or more; for members valued
        /// 3, 1001 and 7 named A, B and C the watch string is "A,C". An empty array gives an empty
        /// string.
        /// </summary>
        public void Register(VSParameterEnum[] parameters)
        {
            String watchString = "";
            foreach (VSParameterEnum p in parameters)
            {
                if ((int)p >= 1000) continue; // it must be a bridge parameter - they should not be registered
                watchString += (watchString == "" ? "" : ",") + p.ToString();
            }

            SetupVariableWatch(watchString);
        }
        
        private void SetupVariableWatch(String variableWatches)
		{
			BridgingController BridgeController = parameterControllerList.getBridgeController(vsClient);
		    
            // Though documentation says parameter shoud be INI it is actually a VARWATCH
		    Parameter VarWatches = BridgeController.getParameterReference("BridgeVS2ParameterWatches");
			// Writes an empty string before the new list, so the watch parameter is always
			// assigned twice.
			VarWatches.setValue("" , false);
		    VarWatches.setValue(variableWatches , false);
		}

        //-----------------------------
        // Client callback handlers
        //-----------------------------

        public void connectionEstablishedOut()
        {
            Log.Info("connectionEstablishedOut()");
            Status = VSConnectionStatus.Connected;
        }

        public void disconnectedOut()
        {
            Log.Info("disconnectedOut()");
            Status = VSConnectionStatus.Disconnected;
        }

        public void parameterChangedOutBool(String p_a_paramName, bool p_a_newValue)
        {
            Log.Info("parameterChangedOutBool() : {0} - {1}", p_a_paramName, p_a_newValue);
            this[p_a_paramName] = p_a_newValue;
        }

        public void parameterChangedOutEvent(String p_a_paramName)
        {
            Log.Info("parameterChangedOutEvent() : {0}", p_a_paramName);
            // Events have no payload, so the cache stores the marker string "Event" and
            // ParameterChanged passes that string as the value.
            this[p_a_paramName] = "Event";
        }

        public void parameterChangedOutInt(String p_a_paramName, int p_a_newValue)
        {
            Log.Info("parameterChangedOutInt() : {0} - {1}", p_a_paramName, p_a_newValue);
            this[p_a_paramName] = p_a_newValue;
        }

        public void parameterChangedOutStr(String p_a_paramName, String p_a_newValue)
        {
            Log.Info("parameterChangedOutStr() : {0} - {1}", p_a_paramName, p_a_newValue);
            this[p_a_paramName] = p_a_newValue;
        }

        public String ToText()
        {
            StringBuilder str = new StringBuilder();
            foreach (KeyValuePair<VSParameterEnum, Object> kvp in parameters)
            {
                // One line per parameter: the name padded to 36 characters, then the value in
                // single quotes, which shows as '' while it is null.
                str.Append(String.Format("{0,-36} '{1}'\n", kvp.Key, kvp.Value));
            }
            return str.ToString();
        }

        public void DisconnectEvents()
        {
            // Setting the events to null removes every subscriber at once, not just the handlers
            // of one caller.
            StatusChanged = null;
            ParameterChanged = null;
        }
    }
}
