using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace DramevanPlayer.Converters
{
    /// <summary>
    /// Gives each device id a fixed colour from a pool of six; the list is static, so assignments
    /// are shared by every instance and last for the process.
    /// </summary>
    public class IdToColorConverter : IValueConverter
    {
         private static List<Tuple<int, SolidColorBrush>> IdColors = new List<Tuple<int, SolidColorBrush>>();

         public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
         {

             if (value == null)
                return new SolidColorBrush(Colors.White);

             int deviceid = (int)value; 

             // if the id is already in the list
             var existingId = IdColors.Where(x => x.Item1 == deviceid).FirstOrDefault();
             if (existingId != null)
                 return existingId.Item2;

             // if the id is not found in the list - we need to grab a color that is not already taken

             foreach (var c in AvailableColors)
             {
                 bool colorTaken = false;
                 foreach (var col in IdColors)
                 {
                     if (col.Item2.Color == c.Color)
                         colorTaken = true;
                 }
                 if (!colorTaken) // color is not taken by anyone then we should take it too
                 {
                     // add the new device id with the color
                     IdColors.Add(new Tuple<int, SolidColorBrush>(deviceid, c));
                     return c;
                 }
             }

             // Once all six colours are taken, every further new id gets white and is not
             // recorded, so it is looked up again on each call.
             return new SolidColorBrush(Colors.White);
          }

         private List<SolidColorBrush> AvailableColors
         {
             get
             {
                 return new List<SolidColorBrush>()
                 { 
                    new SolidColorBrush(Colors.Blue),
                    new SolidColorBrush(Colors.Yellow),
                    new SolidColorBrush(Colors.Green),
                    new SolidColorBrush(Colors.Magenta),
                    new SolidColorBrush(Colors.Orange),
                    new SolidColorBrush(Colors.Purple)
                 };
             }
         }

         public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
         {
             throw new NotImplementedException();
         }
    }
}
