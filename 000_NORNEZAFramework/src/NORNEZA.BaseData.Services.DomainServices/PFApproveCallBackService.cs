using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 审批回调服务：回调接口是程序中某个动作的路由（去掉 "api/"），如 "FO/FOJobEventRecord/BackUpdate"，
    /// 以数据 id 调用该动作
    /// </summary>
    public class PFApproveCallBackService : DomainServiceBase, IPFApproveCallBackService
    {
        /// <summary>
        /// 执行回调接口；找不到接口或接口失败时返回 false
        /// </summary>
        public bool CallBack(string callBackInterface, string dataId)
        {
            var services = NORNEZA.Infrastructure.Api.HttpContext.Current?.RequestServices;
            if (services == null || string.IsNullOrEmpty(callBackInterface))
                return false;
            var template = "api/" + callBackInterface.Trim('/');
            var action = services.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
                .OfType<ControllerActionDescriptor>()
                .FirstOrDefault(a => string.Equals(a.AttributeRouteInfo?.Template, template, StringComparison.OrdinalIgnoreCase));
            var parameter = action?.MethodInfo.GetParameters();
            if (parameter == null || parameter.Length != 1)
                return false;
            object argument = dataId;
            if (parameter[0].ParameterType == typeof(Guid))
            {
                if (!Guid.TryParse(dataId, out var id))
                    return false;
                argument = id;
            }
            else if (parameter[0].ParameterType != typeof(string))
                return false;
            var controller = ActivatorUtilities.CreateInstance(services, action.ControllerTypeInfo.AsType());
            var result = action.MethodInfo.Invoke(controller, new[] { argument });
            switch (result)
            {
                case bool done:
                    return done;
                case Infrastructure.Core.JsonActionResult<bool> json:
                    return json.IsSuccessful && json.Data;
                default:
                    return false;
            }
        }
    }
}
