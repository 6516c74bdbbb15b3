using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController;

/// <summary>
/// 统计分析 Controller
/// </summary>
public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
{
}
