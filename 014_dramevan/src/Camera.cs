/*
 * Holds a camera's string properties keyed by tag; setProperty and getCSharpProperty lock on the
 * instance, and a missing tag reads as null. GetProperties hands back the dictionary itself, not a
 * copy.
 */
using System.Collections.Generic;

namespace dramevan
{
    public class Camera
    {
        private Dictionary<string, string> m_properties = new Dictionary<string, string>();

        public Dictionary<string, string> GetProperties()
        {
            return m_properties;
        }

        public void setProperty(string tag, string value)
        {
            lock (this)
            {
                m_properties[tag] = value;
            }
        }

        public string getCSharpProperty(string tag)
        {
            lock (this)
            {
                if (m_properties.ContainsKey(tag))
                    return m_properties[tag];
                return null;
            }
        }
    }
}
