/*
 * Declares a callback type for reporting that polling has completed.
 */
using System;
using System.Timers;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Security.Cryptography;

namespace MDNSServices
{
    /// <summary>
    /// Follows the usual sender-plus-EventArgs event handler signature.
    /// </summary>
    public delegate void PollingCompleted(object sender, EventArgs args);

}
