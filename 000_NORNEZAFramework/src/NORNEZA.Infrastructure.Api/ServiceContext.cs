using NORNEZA.BaseData.Domain.IServices.BI;
using NORNEZA.BaseData.Domain.IServices.FM;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 当前请求的领域服务
    /// </summary>
    public class ServiceContext
    {
        /// <summary>
        /// 部门服务
        /// </summary>
        public IFMDepartmentService FMService => ServiceLocator.Instance.GetService<IFMDepartmentService>();

        /// <summary>
        /// BI 统计服务
        /// </summary>
        public IBIService BIService => ServiceLocator.Instance.GetService<IBIService>();
    }
}
