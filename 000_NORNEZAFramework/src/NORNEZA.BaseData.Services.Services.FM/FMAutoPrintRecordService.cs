using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 自动打印记录服务
    /// </summary>
    public class FMAutoPrintRecordService : DomainServiceBase, IFMAutoPrintRecordService
    {
    }
}
