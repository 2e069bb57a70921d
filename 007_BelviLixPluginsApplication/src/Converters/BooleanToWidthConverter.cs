/*
 * Turns a boolean binding value into a column width: true, null or an unset value gives 115, false
 * gives 0. ProvideValue returns one shared instance, created on first use, so XAML can use the
 * converter directly as a markup extension.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BelviLix.Plugins.Application.Converters
{
  /// <summary>
  /// Collection of converters that are in use in plugins
  /// </summary>
  public class BooleanToWidthConverter : MarkupExtension, IValueConverter
  {
    private static BooleanToWidthConverter instance;
    private const double ColumnWidth = 115;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null || value == DependencyProperty.UnsetValue)
        return ColumnWidth;

      // A non-null value that is not a bool throws InvalidCastException when unboxed here.
      return (bool)value ? ColumnWidth : 0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return instance ?? (instance = new BooleanToWidthConverter());
    }
  }
}
