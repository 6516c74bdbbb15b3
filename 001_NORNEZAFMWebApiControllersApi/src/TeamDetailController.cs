using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 班组明细扩展控制器
    /// </summary>
    [Route("api/FM/FMTeam")]
    public class TeamDetailController : AuthorizeApiController<T_FM_TEAM>
    {

        /// <summary>
        /// 完整提交人员变动的信息
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_TEAM entity)
        {
            // The team row and its member rows are written inside one UnifiedCommit, so they are
            // saved or rolled back together.
            return SafeExecute(() =>
            {
                var files = entity.Nav_TeamPersons;
                // The members are detached before the team update so they are saved only by the
                // batch call below, not a second time through the navigation property.
                entity.Nav_TeamPersons = null;
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    // A null or empty member list leaves the existing members untouched; members
                    // removed on the client are not deleted here.
                    if (files != null && files.Any())
                        BantchSaveEntityNoCommit(files);
                });
                return true;
            });
        }


        /// <summary>
        /// 班组排序翻页
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("TeamOrderPaged")]
        public PagedActionResult<T_FM_TEAM> TeamOrderPaged([FromBody] KeywordPageFilter filter)
        {
            return SafeGetPagedData(result =>
            {
                Expression<Func<T_FM_TEAM, bool>> exp = t => true;
                // An empty keyword or the all-zero Guid text means no ID filter, so every team is
                // paged.
                // The keyword is the team's ID, not a code or name that the paging should match too.
                var keyword = filter.Keyword;
                filter.Keyword = null;
                if (!string.IsNullOrEmpty(keyword) && keyword != Guid.Empty.ToString())
                    exp = exp.And(i => i.ID == new Guid(keyword));
                // Ordering and paging come from the filter; only the ID condition is built here.
                var data = GetOrderPageEntities(exp, filter);
                result.Data = data.Data;
                result.TotalCount = data.TotalCount;
            });
        }
    }
}
