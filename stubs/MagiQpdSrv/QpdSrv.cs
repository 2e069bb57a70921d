// Stand-in for the maker's product-database server MagiQpdSrv (QpdSrv): there is no server to start;
// init only checks that the data folder it is given exists.
using System.IO;

namespace MagiQpdSrv
{
    public static class QpdSrv
    {
        public static bool init(string dataPath, string userPath, string language)
        {
            return !string.IsNullOrEmpty(dataPath) && Directory.Exists(dataPath);
        }
    }
}
