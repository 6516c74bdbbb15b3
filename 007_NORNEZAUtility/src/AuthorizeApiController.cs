/*
 * Abstract controller bases that put [Authorize] on the generic API and tree API controllers, so
 * every action in a derived controller requires an authenticated caller.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Authorization;

namespace NORNEZA.Utility
{
    [Authorize]
    public abstract class AuthorizeApiController<T> : NORNEZAApiController<T> where T : MesEntityBase, new()
    {
        protected AuthorizeApiController() : base()
        { }
    }

    [Authorize]
    public abstract class AuthorizeTreeApiController<T> : NORNEZATreeApiController<T> where T : TreeEntityBase<T>, new()
    {
        protected AuthorizeTreeApiController() : base()
        { }
    }
}
