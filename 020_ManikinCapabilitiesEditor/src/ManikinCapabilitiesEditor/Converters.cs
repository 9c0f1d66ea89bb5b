namespace ManikinCapabilitiesEditor
{
  using System;
  using System.Windows;
  using System.Windows.Data;

  public class EnumValueConverter : IValueConverter
  {
    /// <summary>
    /// Converts an enum value to a bool value
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == null) return null;
      if (parameter == null) return null;
      // Compared as text, so the parameter is the enum member name, as radio buttons bound to one
      // enum value use.
      return value.ToString() == parameter.ToString();
    }

    /// <summary>
    /// Converts a bool value to an enum value, otherwise it will return null
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Returning null for an unchecked button sets the source to null, which fails for a
      // non-nullable enum; only a checked button writes its value.
      if (!(bool)value) return null;
      return Enum.Parse(targetType, parameter.ToString(), true);
    }
  }

  public class BoolToVisibilityConverter : IValueConverter
  {
    /// <summary>Convert from bool to Visibility.</summary>
    /// <param name="value">The value to convert to Visibility enumeration.</param>
    /// <param name="targetType">Target type which should be Visibility.</param>
    /// <param name="parameter">Optional parameter that can be set to "Negative" to negate the conversion logic.</param>
    /// <param name="culture">Cutlure information.</param>
    /// <returns>Visibility based on the value.</returns>
    public object Convert(
      object value,
      Type targetType,
      object parameter,
      System.Globalization.CultureInfo culture)
    {
      bool negateConversion = false;
      if (parameter != null && parameter is string)
      {
        // Any parameter beginning with "Neg" in any case inverts the result.
        if ((parameter as string).StartsWith("Neg", StringComparison.OrdinalIgnoreCase))
          negateConversion = true;
      }

      if (value is bool)
      {
        if (negateConversion)
        {
          return ((bool)value) ? Visibility.Collapsed : Visibility.Visible;
        }
        else
        {
          return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }
      }

      if (value is uint)
      {
        if (negateConversion)
        {
          return ((uint)value <= 0) ? Visibility.Visible : Visibility.Collapsed;
        }
        else
        {
          return ((uint)value > 0) ? Visibility.Visible : Visibility.Collapsed;
        }
      }

      // Values that are neither bool nor uint give UnsetValue, so the binding falls back to its
      // fallback or default.
      return DependencyProperty.UnsetValue;
    }

    public object ConvertBack(object value,
      Type targetType,
      object parameter,
      System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  public class BoolToNotConverter : IValueConverter
  {
    public object Convert(object value,
                          Type TargetType,
                          object parameter,
                          System.Globalization.CultureInfo cultureInfo)
    {
      if (value is bool)
      {
        return (!((bool)value)); //invert it
      }
      else
        throw new ArgumentException("The BoolToNotConverter class only converts bool type, not " + value.ToString());
    }

    public object ConvertBack(object value,
                              Type TargetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
    {
      if (value is bool)
      {
        return (!((bool)value)); // invert it again
      }
      else
        throw new ArgumentException("The BoolToNotConverter class only converts bool type, not " + value.ToString());
    }
  }
}
