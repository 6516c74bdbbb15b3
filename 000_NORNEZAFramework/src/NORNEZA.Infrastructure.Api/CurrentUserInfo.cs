using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 当前登录用户（会话 AppContext.CurrentSession 中的用户）与当前模块
    /// </summary>
    public class CurrentUserInfo
    {
        public CurrentUserInfo(ISession session, string controller, string route)
        {
            USER_ID = session?.UserID;
            USER_NAME = session?.UserName;
            // 路由 api/FO/FOCrucialLicenseJob/ApproveAllow：模块编码 FO，模块名称 FOCrucialLicenseJob
            var parts = (route ?? string.Empty).Split('/');
            CurrentModelCode = parts.Length > 1 ? parts[1] : null;
            CurrentModelName = controller;
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string USER_NAME { get; set; }

        /// <summary>
        /// 当前模块编码
        /// </summary>
        public string CurrentModelCode { get; set; }

        /// <summary>
        /// 当前模块名称
        /// </summary>
        public string CurrentModelName { get; set; }
    }
}
