using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;

namespace BelviLix.Plugins.Application.Converters
{
  /// <summary>
  /// Collection of converters that are in use in plugins
  /// </summary>
  public static class BitmapToImageSource
  {
    [DllImport("gdi32.dll", SetLastError = true)]
    private static extern bool DeleteObject(IntPtr handleForObject);

    /// <summary>
    /// Converts the bitmap to an imagesource
    /// </summary>
    /// <param name="bitmap"></param>
    /// <returns></returns>
    public static ImageSource Convert(Bitmap bitmap)
    {
      if (bitmap == null)
        return null;

      // GetHbitmap creates a GDI handle that the GC does not release, so it is deleted right after
      // the copy.
      IntPtr iconHandle = bitmap.GetHbitmap();
      ImageSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(iconHandle, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

      // A failed delete raises the last Win32 error instead of returning the image.
      if (!DeleteObject(iconHandle))
      {
        throw new System.ComponentModel.Win32Exception();
      }

      return imageSource;
    }
  }
}
