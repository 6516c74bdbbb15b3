using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public class FMNotificationTaskService : DomainServiceBase, IFMNotificationTaskService
    {
    }
}
