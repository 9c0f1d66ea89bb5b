/*
 * Writes the command-line arguments the launcher does not use into a parameter file under the
 * user's application-data folder, then starts a program and waits for it to exit. Main sorts each
 * argument by prefix: file= entries and unrecognized arguments go to the file, while relocateApp=,
 * arg= and app= set the target directory, the argument string and the executable path. When a
 * relocation directory is given, CopyFolder copies the executable's folder there recursively, and
 * the copy is launched. Any exception is printed to the console rather than rethrown.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace OOBParameterLauncher
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                Console.WriteLine("Launching SimDesigner with local file...");

                // Create an application folder under the user's AppData folder if it doesn't already exist.
                string strAppFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimDesigner");
                if (!Directory.Exists(strAppFolder))
                {
                    Directory.CreateDirectory(strAppFolder);
                }

                // Create a file at startup for use in passing the parameters. This file will contain the parameters not consumed by the launcher.
                string strParamFile = System.IO.Path.Combine(strAppFolder, "launchParameters.txt");
                string strAppIDDir = "";
                string strArgIDDir = "";
                string strApp = "";

                StreamWriter writer1 = System.IO.File.CreateText(strParamFile);
                // Prefix matching is case-sensitive. A repeated relocateApp=, arg= or app=
                // overwrites the earlier value, while file= and unrecognized arguments are each
                // written on their own line in the order given.
                for (int main1 = 0; main1 < args.Length; main1++)
                {
                    if (args[main1].StartsWith("file="))
                    {
                        // Take the value after the '=' sign.
                        string filepath = args[main1].Substring(args[main1].IndexOf('=') + 1);
                        writer1.WriteLine("file=" + filepath);
                    }
                    else if (args[main1].StartsWith("relocateApp="))
                    {
                        strAppIDDir = args[main1].Substring("relocateApp=".Length);
                    }
                    else if (args[main1].StartsWith("arg="))
                    {
                        strArgIDDir = args[main1].Substring("arg=".Length);
                    }
                    else if (args[main1].StartsWith("app="))
                    {
                        strApp = args[main1].Substring("app=".Length);
                    }
                    else
                    {
                        writer1.WriteLine(args[main1]);
                    }
                }

                // Close the writer and underlying file.
                writer1.Close();

                // Relocation copies the folder holding strApp. For example, app=C:\Tools\sim.exe
                // with relocateApp=D:\Run copies C:\Tools into D:\Run and launches D:\Run\sim.exe.
                if (strAppIDDir != "")
                {
                    CopyFolder(Path.GetDirectoryName(strApp), strAppIDDir);
                    strApp = System.IO.Path.Combine(strAppIDDir, Path.GetFileName(strApp));

                }


                // The arg= value is passed as a single argument string. If no app= was given,
                // strApp is still empty, so the start throws and the catch prints it.
                ProcessStartInfo processStartInfo4 = new ProcessStartInfo(strApp, strArgIDDir);
                processStartInfo4.UseShellExecute = false;
                processStartInfo4.CreateNoWindow = true;
                // The program runs from its own folder, which is the copied one when relocated.
                processStartInfo4.WorkingDirectory = Path.GetDirectoryName(strApp);
                Process simdesign = Process.Start(processStartInfo4);
                Console.WriteLine("Waiting for SimDesigner to finish...");
                // The launcher blocks here until the started program exits.
                simdesign.WaitForExit();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Copies the files at each level first, then recurses into each subfolder under the same
        /// name. Files in destFolder that have no source counterpart are kept.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            foreach (string file in Directory.GetFiles(sourceFolder))
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                // File.Copy with overwrite replaces a destination file that already exists, so
                // copying into a folder that already holds the same files refreshes them.
                File.Copy(file, dest, true);
            }

            foreach (string subFolder in Directory.GetDirectories(sourceFolder))
            {
                string name = Path.GetFileName(subFolder);
                string dest = Path.Combine(destFolder, name);
                CopyFolder(subFolder, dest);
            }
        }
    }
}
