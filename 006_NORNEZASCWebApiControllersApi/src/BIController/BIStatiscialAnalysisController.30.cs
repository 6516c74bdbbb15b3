using NORNEZA.Base.Service.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.BS;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Data.Repository.BS;
using NORNEZA.Data.Repository.FM;
using NORNEZA.Data.Repository.FO;
using NORNEZA.Data.Repository.HM;
using NORNEZA.Data.Repository.Repository.BS;
using NORNEZA.Data.Repository.SC;
using NORNEZA.Data.Repository.SC.SC;
using NORNEZA.Data.Repository.SE;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core.Unity;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Services;
using NORNEZA.MS.Services.BS;
using NORNEZA.MS.Services.FO;
using NORNEZA.MS.Services.SC;
using NORNEZA.SC.WebApi.Controllers.Api.FOController;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;
using static NORNEZA.Data.Repository.HM.HM_NoticeReleaseRepository;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
    }
}
