/*
 * Exposes two POST endpoints for the energy-company record. GetBaseInfo reads one entity through
 * the inherited WitEntity helper using the posted keyword filter. PostComPanyForm saves a
 * composite model whose BaseInfo, BaseAdd and BaseEnergy parts are written in a single
 * UnifiedCommit call, after the model and each part have been checked for null.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.EF;
using System.Data.Common;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.FM;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
  /// <summary>
  /// 能源公司信息
  /// </summary>
  [Route("api/FM/FMBaseInfo")]
  public class BaseInfoController : AuthorizeApiController<T_FM_BASE_INFO>
  {
    /// <summary>
    /// 获取能源公司信息
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("GetBaseInfo")]
    public JsonActionResult<T_FM_BASE_INFO> GetBaseInfo([FromBody] KeywordFilter filter)
    {
      return WitEntity(null, filter);
    }

    /// <summary>
    /// 提交能源公司信息
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("PostComPanyForm")]
    public JsonActionResult<bool> PostComPanyForm([FromBody] ComPanyModel entity)
    {
      return SafeExecute(() =>
      {
        if (null != entity)
        {
          // Each missing part has its own error code, and all three checks sit ahead of the commit
          // block, before any update is queued.
          if (null == entity.BaseInfo) ThrowError("040010");
          if (null == entity.BaseAdd) ThrowError("040011");
          if (null == entity.BaseEnergy) ThrowError("040012");

          UnifiedCommit(() =>
          {
            // The NoCommit variants group the three updates under the surrounding UnifiedCommit
            // instead of saving each one separately.
            UpdateEntityNoCommit(entity.BaseInfo);
            UpdateEntityNoCommit(entity.BaseAdd);
            UpdateEntityNoCommit(entity.BaseEnergy);
          });
        }
        else ThrowError("040013");
        return true;
      });
    }


  }
}
