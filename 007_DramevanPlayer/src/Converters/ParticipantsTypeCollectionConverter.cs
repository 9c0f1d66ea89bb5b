/*
 * Converts a participants collection into a comma-separated name list and back. Convert also
 * writes that list to TempInfo.TempInfoInstance.UserName on every call, so display updates the
 * shared value.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using DramevanPlayer.Helpers;
using Zalrevel.UnifiedLogLib;

namespace DramevanPlayer.Converters
{
    public class ParticipantsTypeCollectionConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            var participants = (ParticipantsType)value;
            var sb = new StringBuilder();

            // Names are joined as they are; a name that already contains a comma will be split
            // into two on the way back.
            foreach (var p in (participants.PersonCol))
            {
                sb.Append(p.Name + ",");
            }

            // Drops the trailing comma: names A and B build "A,B," and end as "A,B". An empty
            // collection gives "".
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            TempInfo.TempInfoInstance.UserName = sb.ToString();
            return sb.ToString();
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var sValue = value.ToString();
            string[] sArr = sValue.Split(new char[] { ',' });
            if (sArr.Length < 1)
                return null;

            var participants = new ParticipantsType();
            foreach (string s in sArr)
            {
                // Empty pieces from "" or ",," are skipped. Names are not trimmed, so "A, B"
                // yields " B".
                if (!string.IsNullOrEmpty(s))
                    participants.PersonCol.Add(new ParticipantType() { Name = s });
            }
            return participants;
        }
    }
}
