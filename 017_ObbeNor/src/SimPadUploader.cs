/*
 * SSH and SCP actions against a device through SSH.NET, with a new connection opened per action
 * and closed when the action ends. Upload and RunScript wrap their work in Run, which catches
 * exceptions and reports them as a status instead of rethrowing, so callers read ServerStatus
 * afterwards. GetVersion is static and bypasses Run, so its failures reach the caller as
 * exceptions.
 */
using System;
using System.IO;
using Renci.SshNet;

namespace ObbeNor
{
    /// <summary>
    /// Talks to a SimPad or LinkBox over SSH with the platform's service account and key: uploads
    /// files (SCP), runs commands and starts the upgrade. Each action reports its progress and result
    /// through StatusChanged and ServerStatus; a failed action leaves ServerStatus at Error.
    /// </summary>
    class SimPadUploader
    {
        private readonly string ip;
        /// <summary>
        /// Bounds connecting, and also the SCP transfer or the remote command.
        /// </summary>
        private readonly TimeSpan timeout;

        public event Action<object, SimPadServerStatus, string> StatusChanged;

        /// <summary>
        /// The last status set; it is Progress while an action runs.
        /// </summary>
        public SimPadServerStatus ServerStatus { get; private set; }

        public SimPadUploader(SimPadDevice.PlatformType platform, string ip, TimeSpan timeout)
        {
            this.ip = ip;
            this.timeout = timeout;
        }

        public void Upload(SimPadDevice.PlatformType platform, string source, string destination)
        {
            Run("Uploading " + source + " to " + destination, () =>
            {
                using (var scp = new ScpClient(Connection(platform, ip, timeout)))
                {
                    // The connection's Timeout covers only connecting, so the transfer itself
                    // needs its own limit.
                    scp.OperationTimeout = timeout;
                    scp.Connect();
                    // A relative destination such as simpad-update.sh lands in the login's home
                    // folder.
                    scp.Upload(new FileInfo(source), destination);
                }
            });
        }

        public void RunScript(SimPadDevice.PlatformType platform, string command)
        {
            Run("Running " + command, () => Execute(platform, ip, timeout, command));
        }

        /// <summary>Restarts the device, which then applies the uploaded upgrade file.</summary>
        public void PerformUpgrade(SimPadDevice.PlatformType platform)
        {
            RunScript(platform, Constants.SimPadUpgradeCommand(platform));
        }

        /// <summary>The firmware version the device reports.</summary>
        public static Version GetVersion(SimPadDevice.PlatformType platform, string ip)
        {
            // Uses a fixed 30-second timeout; the output is trimmed of its trailing newline before
            // it is parsed.
            return SimPadViewModel.GetVersion(Execute(platform, ip, TimeSpan.FromSeconds(30), Constants.SimPadVersionCommand).Trim());
        }

        private void Run(string action, Action work)
        {
            // Progress and success carry the action text, while an error carries the exception
            // message.
            SetStatus(SimPadServerStatus.Progress, action);
            try
            {
                work();
                SetStatus(SimPadServerStatus.Succeeded, action);
            }
            catch (Exception e)
            {
                Log.Error(e, action);
                // The exception is logged and swallowed; only the status tells the caller.
                SetStatus(SimPadServerStatus.Error, e.Message);
            }
        }

        private void SetStatus(SimPadServerStatus status, string message)
        {
            ServerStatus = status;
            // Raised on whatever thread runs the action.
            StatusChanged?.Invoke(this, status, message);
        }

        private static string Execute(SimPadDevice.PlatformType platform, string ip, TimeSpan timeout, string command)
        {
            using (var ssh = new SshClient(Connection(platform, ip, timeout)))
            {
                ssh.Connect();
                var result = ssh.CreateCommand(command);
                result.CommandTimeout = timeout;
                result.Execute();
                // A nonzero exit is turned into an exception carrying the command's stderr, so Run
                // reports it as Error.
                if (result.ExitStatus != 0)
                {
                    throw new ApplicationException(string.Format("'{0}' failed with exit status {1}: {2}", command, result.ExitStatus, result.Error));
                }
                // The command's standard output.
                return result.Result;
            }
        }

        private static ConnectionInfo Connection(SimPadDevice.PlatformType platform, string ip, TimeSpan timeout)
        {
            // Authenticates with the platform's user name and private key only.
            return new PrivateKeyConnectionInfo(ip, SimPadConnectInfo.UserName(platform), SimPadConnectInfo.Key(platform)) { Timeout = timeout };
        }
    }
}
