using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SapsCommonResources
{
    public enum AssemblyInfoEnum
    {
        AssemblyName,
        AssemblyFileVersion,
        AssemblyBuildDate,
        ProductNameAndVersion,
        executingAssembly
    }

    /// <summary>The program's name, version and build date, from its assembly's own attributes.</summary>
    public static class AssemblyInfo
    {
        private static Assembly program = Assembly.GetEntryAssembly();

        /// <summary>Takes the information from the assembly that calls this: the program.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize()
        {
            program = Assembly.GetCallingAssembly();
        }

        public static string GetAssemblyInfo(AssemblyInfoEnum info)
        {
            switch (info)
            {
                case AssemblyInfoEnum.AssemblyName:
                    var title = program.GetCustomAttribute<AssemblyTitleAttribute>();
                    return title != null ? title.Title : program.GetName().Name;
                case AssemblyInfoEnum.AssemblyFileVersion:
                    var version = program.GetCustomAttribute<AssemblyFileVersionAttribute>();
                    return version != null ? version.Version : program.GetName().Version.ToString();
                case AssemblyInfoEnum.ProductNameAndVersion:
                    return GetAssemblyInfo(AssemblyInfoEnum.AssemblyName) + " " + GetAssemblyInfo(AssemblyInfoEnum.AssemblyFileVersion);
                case AssemblyInfoEnum.executingAssembly:
                    return program.GetName().Name;
                default:
                    return File.GetLastWriteTime(program.Location).ToString("yyyy-MM-dd");
            }
        }
    }
}
