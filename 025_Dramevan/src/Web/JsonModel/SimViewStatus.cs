/*
 * JSON models for a session's status. SimViewStatus gathers device statuses, warnings, the
 * simulation and caller ids, recording time and state flags, and its creation time, each member
 * given a fixed serialization order. Warning pairs an id with a message. SimViewStatusSummary
 * carries only whether recording is on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dramevan.Web.JsonModel
{
    public class Warning
    {
        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public string Message { get; set; }
    }

    public class SimViewStatus
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them at once. The session
        /// starts as not saved.
        /// </summary>
        public SimViewStatus()
        {
            IsSessionSaved = false;
            Devices = new List<DeviceStatus>();
            Warnings = new List<Warning>();
        }

        [DataMember(Order = 1)]
        public List<DeviceStatus> Devices { get; set; }

        [DataMember(Order = 2)]
        public List<Warning> Warnings { get; set; }

        [DataMember(Order = 3)]
        public Guid SimulationId { get; set; }

        [DataMember(Order = 4)]
        public Guid CallerId { get; set; }

        [DataMember(Order = 5)]
        public double ElapsedRecordingTimeMilliseconds { get; set; }

        [DataMember(Order = 6)]
        public bool IsRecording { get; set; }

        [DataMember(Order = 7)]
        public bool IsSimulationRunning { get; set; }

        [DataMember(Order = 8)]
        public DateTime Created { get; set; }

        [DataMember(Order = 9)]
        public bool IsSessionSaved { get; set; }

        [DataMember(Order = 10)]
        public bool IsInitializing { get; set; }
    }

    public class SimViewStatusSummary
    {
        [DataMember(Order = 1)]
        public bool IsRecording { get; set; }
    }


}
