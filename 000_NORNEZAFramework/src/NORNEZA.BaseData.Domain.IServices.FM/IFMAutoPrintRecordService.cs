using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 自动打印记录服务
    /// </summary>
    public interface IFMAutoPrintRecordService : IDomainService
    {
    }
}
