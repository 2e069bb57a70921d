// Stand-in for the maker's product-database server MagiQpdSrv (QpdSrv): it only keeps the folder that
// holds the dictionary, the catalogue and the models, which init is given.
using System.IO;

namespace MagiQpdSrv
{
    public static class QpdSrv
    {
        /// <summary>Folder given to the last successful init.</summary>
        public static string DataPath { get; private set; }

        public static bool init(string dataPath, string userPath, string language)
        {
            if (string.IsNullOrEmpty(dataPath) || !Directory.Exists(dataPath))
                return false;
            DataPath = dataPath;
            return true;
        }
    }
}
