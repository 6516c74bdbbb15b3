using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 导入服务
    /// </summary>
    public class FMImportService : DomainServiceBase, IFMImportService
    {
    }
}
