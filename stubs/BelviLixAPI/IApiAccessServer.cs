// Stand-in for the API contract of the BelviLix host add-in (a separate program): the server a
// client registers, which the host add-in calls to grant or deny access.
namespace Welvidor.BelviLix.API.V1.Client
{
    public enum ApiAccessFailureCode
    {
        IncompatibleBelviLixVersion,
        InvalidBelviLixServerConfiguration,
        AccessRequestRecurring
    }

    public partial interface IApiAccessServer
    {
        void OnAccessGranted(IApiAccess api);

        void OnAccessDenied(ApiAccessFailureCode errorCode);
    }
}
