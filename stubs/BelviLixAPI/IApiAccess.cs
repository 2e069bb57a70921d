// Stand-in for the API contract of the BelviLix host add-in (a separate program): the access it
// grants, its product management calls and their status codes.
using System.IO;

namespace Welvidor.BelviLix.API.V1
{
    public enum ApiStatusCode
    {
        Success,
        Warning,
        Error,
        Api_OK,
        Api_Cancelled,
        Api_ProductClassNotSupported
    }

    public interface IApiAccess
    {
        IApi Api { get; }
    }

    public interface IApi
    {
        IProductManagement ProductManagement { get; }
    }

    public interface IProductManagement
    {
        ApiStatusCode AddProductToDataset(Stream productDatabase, int classId, string deviceType, ref string productId);

        ApiStatusCode StartProductInstallation(int classId, string productId);
    }
}
