using System;

namespace ZalrevelNetworkRunner
{
    /// <summary>The runner's own program, so that it runs under its own process name beside WifiNetworkSelector.exe.</summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            WifiNetworkSelector.NetworkRunner.Run(args);
        }
    }
}
