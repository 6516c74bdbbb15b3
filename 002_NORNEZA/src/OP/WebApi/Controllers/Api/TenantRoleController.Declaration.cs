namespace NORNEZA.OP.WebApi.Controllers.Api
{
    using NORNEZA.BaseData.Domain.Entities;
    using NORNEZA.BaseData.Domain.Entities.FM;
    using NORNEZA.BaseData.Domain.Entities.OP;
    using NORNEZA.Infrastructure.Api;
    using NORNEZA.Infrastructure.Core;
    using NORNEZA.Infrastructure.EF;
    using NORNEZA.Utility;
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json;
    using System.Linq.Expressions;
    using AutoMapper;

    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
    }
}
