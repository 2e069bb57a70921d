using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Welvidor.RevitAPI.Element
{
  /// <summary>
  /// Helper methods for the ImageType Element
  /// </summary>
  public static class ImageTypeHelpers
  {

    /// <summary>
    /// Create a new ImageType from a document and the image.
    /// Returns null if the image type could not be created.
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="imgPath"></param>
    /// <returns></returns>
    public static ImageType Create(Document doc, string imgPath)
    {
      // Only Revit ApplicationException subclasses turn into null; other exceptions still
      // propagate.
      try
      {
        // ImageTypeOptions receives the path together with false for its second argument.
        ImageTypeOptions imageTypeOptions = new ImageTypeOptions(imgPath, false);
        return ImageType.Create(doc, imageTypeOptions);
      }
      catch (Autodesk.Revit.Exceptions.ApplicationException)
      {
        return null;
      }
    }
  }
}
