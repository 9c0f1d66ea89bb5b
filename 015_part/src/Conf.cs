using System.Runtime.InteropServices;

// The native configuration-template types that Module1 points at. Module1 reaches their members by
// byte offsets, so they carry no fields; where Module1 allocates one, the size it allocates is
// given.
namespace Conf
{
    public struct Location { }

    public struct EntryBase
    {
        public enum EntryKind { }
    }

    public struct EntryAccess { }
    public struct AccessConstModelData { }

    public struct ValueInterface { }
    public struct ValueBool { }
    public struct ValueInt { }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    public struct ValueGString { }
    [StructLayout(LayoutKind.Sequential, Size = 36)]
    public struct ValueMultiplexedGString { }

    public struct Type { }
    public struct TypeInterface { }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    public struct TypeRegEx { }
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public struct TypeRecordingSource { }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    public struct TypeFilePattern { }
    public struct TypeHeading { }
    public struct TypeRadioHeading { }
    public struct TypeMultiplexedRadioHeading { }
    public struct TypeRadioBool { }
    public struct TypeMultiplexedRadioBool { }
}
