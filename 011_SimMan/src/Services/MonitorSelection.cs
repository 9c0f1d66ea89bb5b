namespace SimMan
{
    /// <summary>The patient monitor layout of a legacy scenario.</summary>
    public static class MonitorSelection
    {
        /// <summary>
        /// The layout the monitor data (lines "key=value") names in its Name line, as the name of
        /// its layout file (.monlt); "" when it names none.
        /// </summary>
        public static string GetLayoutDescFromData(string data)
        {
            foreach (string line in data.Replace("\r", "").Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && line.Substring(0, equals).Trim().ToLowerInvariant() == "name" && line.Substring(equals + 1).Trim() != "")
                    return line.Substring(equals + 1).Trim() + ".monlt";
            }
            return "";
        }
    }
}
