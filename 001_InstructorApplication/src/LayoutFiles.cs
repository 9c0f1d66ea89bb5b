using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZalrevelUtil;

namespace InstructorApplication
{
    /// <summary>A saved layout, by its name.</summary>
    public class LayoutItem
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The layout files (*layout.xml) and their names, apart from the window (no WPF type here).
    /// The factory layouts come with the program (its Layouts folder); the user's own are in the
    /// program's folder of the user (Client_IA\Layouts): the named ones as "&lt;name&gt;.layout.xml",
    /// the last layout of each session mode and manikin as "last.&lt;mode&gt;.&lt;manikin&gt;.layout.xml",
    /// and the scenario's as "scenario.layout.xml".
    /// </summary>
    public static class LayoutFiles
    {
        public const string Extension = ".layout.xml";
        public const string LastPrefix = "last.";
        public const string ScenarioFile = "scenario" + Extension;
        public const string DefaultFactoryFile = "default" + Extension;

        /// <summary>The folder of the factory layouts, or of the user's (created when missing).</summary>
        public static string GetPath(bool factory)
        {
            if (factory)
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Layouts");
            string folder = FolderManager.AppFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalrevel Medical", "Client_IA");
            return Directory.CreateDirectory(Path.Combine(folder, "Layouts")).FullName;
        }

        /// <summary>A name the user may give a layout: not empty, and only characters a file name may have.</summary>
        public static bool IsValidFileName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && !name.StartsWith(LastPrefix, StringComparison.OrdinalIgnoreCase) && !name.Equals("scenario", StringComparison.OrdinalIgnoreCase);
        }

        public static string UserLayout(string name)
        {
            return Path.Combine(GetPath(false), name + Extension);
        }

        /// <summary>The last layout of the categories (session mode and manikin).</summary>
        public static string LastLayout(string[] categories)
        {
            return Path.Combine(GetPath(false), LastPrefix + string.Join(".", categories) + Extension);
        }

        public static string ScenarioLayout()
        {
            return Path.Combine(GetPath(false), ScenarioFile);
        }

        /// <summary>The factory layout of the categories, else of the session mode, else the default one; null when there is none.</summary>
        public static string FactoryLayout(string[] categories)
        {
            string folder = GetPath(true);
            return new[] { string.Join(".", categories), categories.Length > 0 ? categories[0] : "", "default" }
                .Where(n => n != "").Select(n => Path.Combine(folder, n + Extension)).FirstOrDefault(File.Exists);
        }

        /// <summary>The user's named layouts, by name.</summary>
        public static IEnumerable<LayoutItem> ListUserLayouts()
        {
            return Directory.GetFiles(GetPath(false), "*" + Extension).Select(Path.GetFileName)
                .Where(f => !f.StartsWith(LastPrefix, StringComparison.OrdinalIgnoreCase) && !f.Equals(ScenarioFile, StringComparison.OrdinalIgnoreCase))
                .Select(f => new LayoutItem { Name = f.Substring(0, f.Length - Extension.Length) })
                .OrderBy(l => l.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }
    }
}
