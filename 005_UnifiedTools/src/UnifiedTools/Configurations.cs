/*
 * Holds plain data types for file locations: a named path, and a path paired with a
 * FileLocationEnum value that can be copied from another instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace UnifiedTools
{
    public class FileLocation
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class SettingsFileLocation
    {
        public FileLocationEnum FileLocation { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// Copies both members from other, so a null other throws a NullReferenceException.
        /// </summary>
        public SettingsFileLocation(SettingsFileLocation other)
            : this(other.FileLocation, other.Path) { }

        public SettingsFileLocation(FileLocationEnum fileLocation, String path)
        {
            this.FileLocation = fileLocation;
            this.Path = path;
        }

        public SettingsFileLocation()
        {
        }
    }
}
