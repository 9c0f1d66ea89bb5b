/*
 * Fixed GUIDs identifying three notification kinds: missing or incompatible CUDA, an outdated CUDA
 * driver, and low disk space.
 */
using System;
using System.Web;

namespace Dramevan.Web.Helpers
{
    public static class NotificationType
    {
        public static Guid CudaMissingIncompatible = new Guid("2037b530-6195-11e3-949a-0800200c9a66");
        public static Guid CudaDriverTooOld = new Guid("47a9f970-6195-11e3-949a-0800200c9a66");
        public static Guid RunningLowOnDiskSpace = new Guid("57a43ed0-6195-11e3-949a-0800200c9a66");
    }
}
