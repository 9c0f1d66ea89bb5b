using System;
using DramevanPlayer.LiveDataService;

namespace DramevanPlayer.Messages
{
    /// <summary>Base of the messages sent over the event aggregator.</summary>
    public abstract class MessageBase { }

    public class SetVolumeMessage : MessageBase { public double Volume { get; set; } }

    public class SetVolumeMutedMessage : MessageBase { public bool IsMuted { get; set; } }

    public class PrintMessage : MessageBase { }

    public class DeleteSimulationMessage : MessageBase { }

    public class ImportCPRCardDataMessage : MessageBase { }

    /// <summary>Play, stop, pause or seek (to SeekTime) the players; Callback runs once the command is carried out.</summary>
    public class PlayerInstructionMessage : MessageBase
    {
        public PlayerCommand Command { get; set; }
        public Action Callback { get; set; }
        public bool PauseAfterSeek { get; set; }
        public long SeekTime { get; set; }
    }

    /// <summary>The play position moved: log time, first recording time, timeline (scrubber) time.</summary>
    public class LogTimeChangeMessage : MessageBase
    {
        public long Time { get; set; }
        public long InitialTime { get; set; }
        public long ScrubberTime { get; set; }
        public bool Seeking { get; set; }
        public long TimeIncludingPauses { get; set; }
    }

    /// <summary>A log item was picked: move the timeline to its time.</summary>
    public class TimeLineTimeChangeMessage : MessageBase
    {
        public int When_Msec { get; set; }
        public bool Pause { get; set; }
    }

    public class TimeLineLayoutChangedMessage : MessageBase { public bool IsExpanded { get; set; } }

    public class UpdateUIMessage : MessageBase { public UIDataType UIDataTypes { get; set; } }

    public class SaveFileMessage : MessageBase
    {
        public bool SaveAs { get; set; }
        public bool Upload { get; set; }
    }

    public class VideoMaximizedStatusMessage : MessageBase { public bool IsMaximized { get; set; } }

    public class VideoVisibleMessage : MessageBase { public bool IsVisible { get; set; } }

    public class ScxDetectedMessage : MessageBase { public bool ScxDetected { get; set; } }

    /// <summary>A device error pushed by the live service.</summary>
    public class DeviceErrorMessage : MessageBase
    {
        public DeviceErrorMessage(ErrorMessage error)
        {
            DeviceId = error.DeviceId;
            Message = error.Message;
        }
        public int DeviceId { get; set; }
        public string Message { get; set; }
    }
}
