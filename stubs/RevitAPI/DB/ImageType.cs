// Stand-in for the host's (Autodesk Revit) image types: an image file loaded into the document.
namespace Autodesk.Revit.DB
{
    public partial class ImageTypeOptions
    {
        public ImageTypeOptions(string path, bool useRelativePath)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public partial class ImageType : ElementType
    {
        internal ImageType(Document document) : base(document)
        {
        }

        public string Path { get; private set; }

        /// <summary>Makes an image type for an image file; a missing file fails as on the host.</summary>
        public static ImageType Create(Document document, ImageTypeOptions options)
        {
            if (!System.IO.File.Exists(options.Path))
            {
                throw new Exceptions.ApplicationException("The image file does not exist.");
            }
            return new ImageType(document) { Path = options.Path, Name = System.IO.Path.GetFileName(options.Path) };
        }
    }
}
