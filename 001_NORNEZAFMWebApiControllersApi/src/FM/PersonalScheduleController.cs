/*
 * Returns one page of personal scheduling detail rows, each flattened into person name,
 * department, team, post, date, class name and class remark, together with the total match count.
 * The page query runs on T_FM_DEPARTMENT_SCHEDULING_DETAIL, even though the controller's type
 * argument is T_FM_DEPARTMENT_SCHEDULING. Each row is read through the navigation chains the
 * action loads itself.
 */
using System;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 个人排班接口
    /// </summary>
    [Route("api/FM/FMPersonalSchedule")]
    public class PersonalScheduleController : AuthorizeApiController<T_FM_DEPARTMENT_SCHEDULING>
    {
        [HttpPost]
        [Route("OrderPaged")]
        public JsonActionResult<dynamic> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
        

            return SafeExecute(() =>
            {
                var orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession!.OrgId;
                dynamic dyData = new System.Dynamic.ExpandoObject();
                System.Linq.Expressions.Expression<Func<T_FM_DEPARTMENT_SCHEDULING_DETAIL, bool>> predicate = t => true;
                // When Parameter1 is null or empty, the predicate stays t => true and only the
                // page filter's own rules apply; otherwise rows are kept whose person name
                // contains the text.
                if (!string.IsNullOrEmpty(pageFilter.Parameter1))
                {
                    predicate = predicate.And(i => i.Nav_Person.NAME.Contains(pageFilter.Parameter1));
                }

                // This overwrites any Include the client sent, so the navigations the mapping loop
                // reads are always loaded.
                pageFilter.Include = new[] { "Nav_Person.Nav_DepartMent", "Nav_Person.Nav_Post", "Nav_DepartmentScheduling.Nav_Team", "Nav_Person.Nav_DepartMent", "Nav_DepartmentScheduling.Nav_Class" };
                var model = this.GetOrderPageEntities(predicate, pageFilter);
                
               
                var newData = new List<PersonalScheduleModel>();
                // The mapping assumes every navigation on each row is non-null: person,
                // department, post, scheduling, team and class.
                foreach (var item in model.Data)
                {
                    var newItem = new PersonalScheduleModel();
                    newItem.NAME = item.Nav_Person.NAME;
                    newItem.DEPARTMENTNAME = item.Nav_Person.Nav_DepartMent.NAME;
                    newItem.TEAMNAME = item.Nav_DepartmentScheduling.Nav_Team.NAME;
                    newItem.POSTNAME = item.Nav_Person.Nav_Post.NAME;
                    newItem.DATE = item.Nav_DepartmentScheduling.DATE_TIME;
                    newItem.CLASSNAME = item.Nav_DepartmentScheduling.Nav_Class.NAME;
                    newItem.REMARK = item.Nav_DepartmentScheduling.Nav_Class.REMARK;

                    newData.Add(newItem);
                }
                dyData.newData = newData;
                // TotalCount comes from the paged query, not from newData.Count. With 45 matches
                // and a page size of 20, it is 45 while newData holds 20 rows.
                dyData.TotalCount = model.TotalCount;
                return dyData;
            });
        }

        /// <summary>
        /// This is the row shape placed in newData. DATE copies the scheduling's DATE_TIME, and
        /// REMARK comes from the class, not the person.
        /// </summary>
        private class PersonalScheduleModel
        {
            public string NAME;
            public string DEPARTMENTNAME;
            public string TEAMNAME;
            public string POSTNAME;
            public DateTime DATE;
            public string CLASSNAME;
            public string REMARK;
        
        }
    }
}
