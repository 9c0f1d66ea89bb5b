namespace NetCommonLib
{
    /// <summary>The kinds of client program connected to a simulator.</summary>
    public enum ClientType
    {
        OTHER,
        INSTRUCTOR,
        PATIENT_MONITOR,
        SESSION_VIEWER
    }

    /// <summary>One client connected to the simulator.</summary>
    public class ClientInfo
    {
        public ClientType ClientType { get; set; }
    }

    /// <summary>How the simulator runs the session: normally, or in browse (challenge) mode.</summary>
    public enum ExecutionMode
    {
        NORMAL,
        BROWSE
    }
}

namespace NetCommonLib.ExceptionData
{
    /// <summary>How much a reported event matters: warnings, or events always reported.</summary>
    public enum prio_enum
    {
        PRIO_WARNING,
        PRIO_ALWAYS
    }
}

namespace NetFileLib.Wcf.Client
{
    public class FileTransferClient
    {
        public enum TransferDirection
        {
            UPLOAD,
            DOWNLOAD
        }
    }
}
