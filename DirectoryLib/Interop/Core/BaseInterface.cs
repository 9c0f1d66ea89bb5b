using System.Runtime.InteropServices;

namespace Interop.Core
{
    /// <summary>
    /// The base of the native media objects: IUnknown, so a payload is cast to the interface it
    /// carries (a cast queries the object for it).
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000000-0000-0000-C000-000000000046")]
    public interface BaseInterface
    {
    }
}
