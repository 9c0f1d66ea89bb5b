// Namespaces that first-commit files import but that hold nothing the player uses (their types were
// not part of the checkout and none is called). Declared so the imports resolve.
namespace DramevanPlayer.Helpers.Data { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Helpers.Enum { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Helpers.Extension { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Helpers.Interface { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Common { internal static class NamespaceMarker { } }
namespace DramevanPlayer.UI { internal static class NamespaceMarker { } }
namespace DramevanPlayer.NewDispatch { internal static class NamespaceMarker { } }
namespace DramevanPlayer.UnifiedLogSvc { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Collections { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Views.Controls.PatientMonitor { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Feed.Logger { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Feed.Packets { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Feed.Statistics { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Feed.Playback.Mp4 { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Feed.Playback.Wmv { internal static class NamespaceMarker { } }
namespace DramevanPlayer.Feed.Playback.CustomMediaStreamSource { internal static class NamespaceMarker { } }
namespace Dramevan.UserManagement { internal static class NamespaceMarker { } }
namespace Dramevan.UnifiedLog { internal static class NamespaceMarker { } }
namespace Dramevan.Logger { internal static class NamespaceMarker { } }
namespace Dramevan.Versioning { internal static class NamespaceMarker { } }
namespace Dramevan.Utility { internal static class NamespaceMarker { } }
namespace Dramevan.OperationQueue { internal static class NamespaceMarker { } }
namespace LiquidTechnologies.Runtime.Net40.XmlTypes { internal static class NamespaceMarker { } }

namespace Dramevan.Annotations
{
    /// <summary>Marks a member used only through reflection or binding.</summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : System.Attribute { }
}
