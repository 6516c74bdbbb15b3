using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 中控调度-统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {

    }
}
