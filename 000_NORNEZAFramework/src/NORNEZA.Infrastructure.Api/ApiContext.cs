/*
 * Bundles a request's login user and source IP, both fixed at construction, with a CommonService
 * used to read menus on demand.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 控制器的请求上下文：登录用户、来源 IP、可见菜单
    /// </summary>
    public class ApiContext
    {
        /// <summary>
        /// This field is used only by GetMenus, which queries again on every call, so nothing is
        /// cached here.
        /// </summary>
        private readonly ICommonService commonService;

        public ApiContext(LoginUserInfo loginUser, string loginIP, ICommonService commonService)
        {
            LoginUser = loginUser;
            LoginIP = loginIP;
            this.commonService = commonService;
        }

        /// <summary>
        /// 登录用户
        /// </summary>
        public LoginUserInfo LoginUser { get; }

        /// <summary>
        /// 请求来源 IP
        /// </summary>
        public string LoginIP { get; }

        /// <summary>
        /// 请求的库中的菜单
        /// </summary>
        public IEnumerable<T_PF_MENU> GetMenus()
            => commonService.GetEntities<T_PF_MENU>(null, new BaseFilter { IgnoreOrgRule = true }, true);
    }
}
