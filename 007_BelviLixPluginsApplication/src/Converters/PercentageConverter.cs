/*
 * Multiplies the bound value by the converter parameter, with both parsed in invariant culture.
 * For example, a value of 200 and a parameter of "0.5" give 100.0. ProvideValue returns one lazily
 * created shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BelviLix.Plugins.Application.Converters
{
  /// <summary>
  /// Collection of converters that are in use in plugins
  /// </summary>
  public class PercentageConverter : MarkupExtension, IValueConverter
  {
    private static PercentageConverter instance;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // System.Convert turns a null value or parameter into 0, so either being null yields 0.
      return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return instance ?? (instance = new PercentageConverter());
    }
  }
}
