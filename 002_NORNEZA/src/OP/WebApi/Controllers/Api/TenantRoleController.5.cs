namespace NORNEZA.OP.WebApi.Controllers.Api
{
    using NORNEZA.BaseData.Domain.Entities;
    using NORNEZA.BaseData.Domain.Entities.FM;
    using NORNEZA.BaseData.Domain.Entities.OP;
    using NORNEZA.BaseData.Domain.Entities.PF;
    using NORNEZA.BaseData.Domain.Enum;
    using NORNEZA.BaseData.ViewModels.OP;
    using NORNEZA.BaseData.ViewModels.PF;
    using NORNEZA.Infrastructure.Api;
    using NORNEZA.Infrastructure.Core;
    using NORNEZA.Infrastructure.EF;
    using NORNEZA.OP.WebApi.ApiServices;
    using NORNEZA.Utility;
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json;
    using System.Linq.Expressions;
    using AutoMapper;

    [Route("api/OP/TenantRole")]
    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
    }
}
