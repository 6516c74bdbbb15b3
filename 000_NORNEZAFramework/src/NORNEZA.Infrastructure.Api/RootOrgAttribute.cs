/*
 * Before the action runs, this fills OrgId on each action argument that is a BaseFilter or a
 * subclass of it.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 按根组织查询：请求的查询条件未指定组织时，取会话的根组织（无则为会话组织）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class RootOrgAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var session = AppContext.CurrentSession;
            // With no session, orgId is null, so unset filters stay null.
            var orgId = session?.RootOrgId ?? session?.OrgId;
            foreach (var filter in context.ActionArguments.Values.OfType<BaseFilter>())
            {
                // A filter that already carries an OrgId keeps it.
                if (!filter.OrgId.HasValue)
                    filter.OrgId = orgId;
            }
            base.OnActionExecuting(context);
        }
    }
}
