// Stand-in for the API contract of the BelviLix host add-in (a separate program): a client names
// the API version it was built for.
using System;

namespace Welvidor.BelviLix.API
{
    public partial interface IApiVersionDependent
    {
        Guid ApiVersionRequired { get; }
    }
}
