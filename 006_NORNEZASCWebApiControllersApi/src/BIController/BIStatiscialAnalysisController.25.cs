using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IService;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.MS.Domain.Enum;
using NORNEZA.MS.Services.Statistic;
using NORNEZA.MS.IServices.Statistic;
using Microsoft.AspNetCore.Http;
using NORNEZA.MS.Domain.Models;
using NORNEZA.MS.Services;
using Newtonsoft.Json;
using NORNEZA.MS.Dtos;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 中控调度-统计分析
    /// </summary>
    [Route("api/BI/BIStatiscialAnalysisController")]
    public class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {

    }
}
