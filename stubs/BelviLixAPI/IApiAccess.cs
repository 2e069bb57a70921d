// Stand-in for the API contract of the BelviLix host add-in (a separate program): the access it
// grants, its product management calls and their status codes.
using System.IO;

namespace Welvidor.BelviLix.API.V1
{
    /// <summary>
    /// The parts name the codes in two spellings; the same code shares its value.
    /// </summary>
    public enum ApiStatusCode
    {
        Success,
        Warning,
        Error,
        Api_OK = Success,
        Api_Cancelled = Warning,
        Api_ProductClassNotSupported = Error
    }

    public partial interface IApiAccess
    {
        IApi Api { get; }
    }

    public partial interface IApi
    {
        IProductManagement ProductManagement { get; }
    }

    public partial interface IProductManagement
    {
        ApiStatusCode AddProductToDataset(Stream productDatabase, int classId, string deviceType, ref string productId);

        ApiStatusCode StartProductInstallation(int classId, string productId);
    }
}
