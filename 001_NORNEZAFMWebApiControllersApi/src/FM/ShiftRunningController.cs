/*
 * Generates department shift schedules for a rolling window of days ahead. Running reads the
 * organisation's base configuration to fix the window end, then loads the enabled department
 * calendar configurations whose next unscheduled date lies inside that window, along with their
 * classes and team members. For each department of the selected type, it resumes each
 * configuration's class rotation where the newest earlier schedule rows for its first team left
 * off. It then walks each day up to the window end, skips non-working days and gives each team
 * group its class. New schedule rows, their person rows and the advanced configuration dates are
 * saved in one UnifiedCommit, and GetCascaderOptions flattens a department tree into value/label
 * options.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Utility;
using System.Data.Common;
using Newtonsoft.Json.Converters;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{

    /// <summary>
    /// 轮班运行
    /// </summary>
    [Route("api/FM/Shift")]
    public class ShiftRunningController : AuthorizeApiController<T_FM_BASE_CONFIG>
    {
        /// <summary>
        /// 轮班运行
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Running")]
        public JsonActionResult<bool> Running([FromBody] KeywordFilter filter)
        {
           
           return SafeExecute(() =>
                {
                    Guid key = filter.GetOrgId();
                    // The base configuration is looked up using the organisation id as its key.
                    var entity = GetEntityByRedis<T_FM_BASE_CONFIG>(key.ToString(), filter.GetOrgId());
                    if (entity == null)
                    {
                        // Error code 010002 is raised when the organisation has no base
                        // configuration, because the window length on the next line comes from its
                        // CALENDAR_DAYS.
                        ThrowError("010002"); //配置信息为空
                    }
                    //轮班运行取配置的时间加当前日期往后推
                    var perEndDay = (DateTime.Now.AddDays(entity.CALENDAR_DAYS)).Date;
                    // Only configurations still in force (END_TIME not past) whose CURR_TIME is
                    // before the window end are loaded, and each must have at least one class
                    // detail and one team. Because of that filter, the first team and first class
                    // taken later are never null.
                    var configData = GetEntities<T_FM_DEPARTMENT_CALENDAR_CONFIG>(p => p.ENABLE_STATUS == Convert.ToInt32(FMEnableStatusEnum.启用) && p.ORG_ID== filter.OrgId && p.CURR_TIME < perEndDay && p.END_TIME >= DateTime.Now &&
                     p.Nav_DepartmentCalendarConfigDetail.Any() && p.Nav_DepartmentCalendarConfigTeam.Any(), filter,"Nav_Calendar.Nav_Holiday.Nav_HolidayDetails", "Nav_DepartmentCalendarConfigDetail", "Nav_DepartmentCalendarConfigTeam").ToList();
                    // Class and team ids from every loaded configuration are gathered so that
                    // classes and team members are fetched in two queries rather than once per
                    // configuration.
                    var classIds = configData.SelectMany(i=>i.Nav_DepartmentCalendarConfigDetail).Select(i=>i.CLASS_ID).ToArray();
                    var teamIds =  configData.SelectMany(i=>i.Nav_DepartmentCalendarConfigTeam).Select(i=>i.TEAM_ID).ToArray();
                    var classes = GetEntities<T_FM_CLASS>(i=>classIds.Contains(i.ID),filter);
                    var teamPersons = GetEntities<T_FM_TEAM_PERSON>(i=> teamIds.Contains(i.TEAM_ID), filter);
                    List<T_FM_DEPARTMENT_SCHEDULING> shiftList = new List<T_FM_DEPARTMENT_SCHEDULING>();//部门排班
                    List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> shiftDetailList = new List<T_FM_DEPARTMENT_SCHEDULING_DETAIL>();//部门排班明细
                    List<ControlNodelModel> options = new List<ControlNodelModel>();
                    BaseFilter info = new BaseFilter(filter.OrgId);
                    info.Order = DbOrder.ASC;
                    info.Level = -1;
                    info.IsParentData = false;
                    // Only the ID column is requested, which is all the department loop reads from
                    // each row.
                    info.SelectField = new string[] { "ID" };

                    // Configurations whose DEPARTMENT_ID is not among these departments get no
                    // rows and keep their CURR_TIME, though they are still passed to the update at
                    // the end.
                    var depEntity = GetEntities<T_FM_DEPARTMENT>(x => x.DEPARTMENT_TYPE == 1, info);//部门类型为班组
                    // Indexed by the numeric DayOfWeek value, which starts at Sunday = 0, so index
                    // 0 must be Sunday's name.
                    var dayOfWeekCN = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
                    foreach (var nodelModel in depEntity)
                    {
                    //按部门去排班
                    var configList = configData.Where(i => i.DEPARTMENT_ID == nodelModel.ID).ToList();
                        foreach (var sh in configList)
                        {
                        var teamList = sh.Nav_DepartmentCalendarConfigTeam.OrderBy(i => i.NUM).ToList();//班组
                        // Teams that share a NUM form one group, and every team in a group
                        // receives the same class on a given day.
                        var teamGroupList = teamList.GroupBy(i => i.NUM).ToList();//第几班组
                        var detailList = sh.Nav_DepartmentCalendarConfigDetail.OrderBy(i => i.NUM).ToList();//班次
                        var fristTeam =  teamList.FirstOrDefault();//班组第一个值
                        var frstClass = detailList.FirstOrDefault();//班次第一个值
                        #region  班组班次排班查询去重复步骤,先查询该班组的最后一条排班记录 根据时间正排 匹配轮值的班次和班次循环的周期找到班次循环的第几班

                        // The page size is CYCLE, so at most one cycle's worth of history is read,
                        // which caps num at CYCLE.
                        BasePageFilter basePageFilter = new BasePageFilter(1, sh.CYCLE);
                        basePageFilter.OrgId = filter.OrgId;
                        basePageFilter.Order = DbOrder.DESC;
                        basePageFilter.Sort = "DATE_TIME";
                        // The newest rows before CURR_TIME for the first team show where the
                        // rotation stopped. The first team sorts into group 0, whose class index
                        // is firstNum itself.
                        var shfitLastModel = GetOrderPageEntities<T_FM_DEPARTMENT_SCHEDULING>(s => s.DEPARTMENT_CALENDAR_CONFIG_ID == sh.ID && s.DATE_TIME < sh.CURR_TIME && s.TEAM_ID == fristTeam.TEAM_ID, basePageFilter);
                        //前一日的班次romve出的班次
                        var num = 0;
                        var firstNum = 0;
                        //最后一班次班次Id
                        Guid lastClassId = frstClass.ID;
                        // With no history, firstNum and num stay 0 and the rotation starts at the
                        // first class.
                        if (shfitLastModel != null && shfitLastModel.Data.Any())
                        {
                            var firstModel = shfitLastModel.Data.ToList();
                            for (int i = 0; i < shfitLastModel.Data.Count(); i++)
                            {
                                // The newest row fixes the class in progress, and firstNum becomes
                                // that class's position, counted as how many detail classes have a
                                // lower NUM; a class no longer in the setting starts the rotation
                                // again as with no earlier rows.
                                if (i == 0)
                                {
                                    lastClassId = firstModel[i].CLASS_ID.Value;
                                    var nowClass = sh.Nav_DepartmentCalendarConfigDetail.FirstOrDefault(i => i.CLASS_ID == lastClassId);
                                    if (nowClass == null)
                                        break;
                                    firstNum = sh.Nav_DepartmentCalendarConfigDetail.Count(i => i.NUM < nowClass.NUM);
                                    num++;
                                }
                                else
                                {
                                    // Counts how many newest rows in a row share the last class,
                                    // which gives the days already spent in it; the first
                                    // different class ends the count.
                                    if (lastClassId == firstModel[i].CLASS_ID)
                                    {
                                        num++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // The rotation position comes from the earlier rows. For example, with
                        // CYCLE 2 and classes A and B, newest rows B, B give firstNum 1, num 2 and
                        // ownNum 4.
                        var ownNum = firstNum * sh.CYCLE + num;//当前要排的班次顺延值
                        // One full rotation covers every configured class for CYCLE days each, e.g.
                        // 2 classes and CYCLE 3 give 6.
                        var max = detailList.Count * sh.CYCLE;//循环一次班次最大值   
                        #endregion
                        #region  正排数据

                        // Both ends are inclusive, so the run covers CURR_TIME through perEndDay.
                        for (DateTime date = sh.CURR_TIME; date <= perEndDay; date = date.AddDays(1))
                        {
                            // The weekday flags of the holiday calendar set the default, and
                            // holiday detail ranges can then override it.
                            var isWork = true;
                                var calendar = sh.Nav_Calendar.Nav_Holiday;//查询节假日
                                // The "d" format turns the DayOfWeek enum into its number, which
                                // picks the matching name for the switch below.
                                var week = dayOfWeekCN[Convert.ToInt32(date.DayOfWeek.ToString("d"))].ToString();//确定当前星期几
                                switch (week)//根据当前时间来判断是否上班
                                {
                                    case "星期一":
                                        isWork = calendar.MON;
                                        break;
                                    case "星期二":
                                        isWork = calendar.TUES;
                                        break;
                                    case "星期三":
                                        isWork = calendar.WED;
                                        break;
                                    case "星期四":
                                        isWork = calendar.THUR;
                                        break;
                                    case "星期五":
                                        isWork = calendar.FRI;
                                        break;
                                    case "星期六":
                                        isWork = calendar.SAT;
                                        break;
                                    case "星期日":
                                        isWork = calendar.SUN;
                                        break;
                                    default:
                                        break;
                                }
                                #region 上班时间段
                                var holidayDetials = sh.Nav_Calendar.Nav_Holiday.Nav_HolidayDetails;
                                foreach (var detail in holidayDetials)
                                {
                                    // Any date-only range that covers the day and is not marked
                                    // WORK makes the day a rest day. Ranges marked WORK cannot
                                    // turn a rest weekday into a working day here.
                                    if (detail.START_TIME.Date <= date.Date && detail.END_TIME.Date >= date.Date && !detail.WORK)
                                        isWork = false;
                                }
                                #endregion
                                if (isWork)
                                {
                                    // Only when earlier rows finish the last class's full cycle
                                    // does the rotation restart at the first class. In the example
                                    // above, ownNum 4 equals max 4, so the next working day gives
                                    // group 0 class A.
                                    if (ownNum == max)//循环班数次数达到次数要恢复初始值
                                    {
                                        ownNum = 0;
                                        num = 0;
                                        firstNum = 0;
                                    }
                                    // After CYCLE working days in one class, the rotation moves on
                                    // to the next class. firstNum is not wrapped here, because the
                                    // modulo below wraps it.
                                    if (num == sh.CYCLE)
                                    {
                                        firstNum++;
                                        num = 0;
                                    }
                                    for (int i = 0; i < teamGroupList.Count; i++)
                                    {
                                        // Group i gets the class firstNum + i places along,
                                        // wrapping by the number of classes, e.g. 3 classes with
                                        // firstNum 2 give groups 0, 1, 2 classes 2, 0, 1.
                                        var index = (firstNum + i) % detailList.Count;//班次下标
                                        // Each team in the group gets its own schedule row with
                                        // the same date and class.
                                        foreach (var team in teamGroupList[i])
                                        {
                                            //添加排班
                                            var shift = new T_FM_DEPARTMENT_SCHEDULING()
                                            {
                                                ID = Guid.NewGuid(),
                                                ORG_ID = filter.OrgId,
                                                DEPARTMENT_ID = sh.DEPARTMENT_ID.Value,
                                                DEPARTMENT_CALENDAR_CONFIG_ID = sh.ID,
                                                DATE_TIME = date,
                                                CLASS_ID = detailList[index].CLASS_ID,
                                                TEAM_ID = team.TEAM_ID,
                                                ENABLE_STATUS = Convert.ToInt32(FMEnableStatusEnum.启用)
                                            };
                                            shiftList.Add(shift);
                                            //添加人员
                                            var frstClassGroup = classes.FirstOrDefault(i => i.ID == shift.CLASS_ID);
                                            if (frstClassGroup != null)
                                            {
                                                // One detail row is created for each member of the
                                                // team, linked to the schedule row through its new
                                                // ID.
                                                var teamNowPerson = teamPersons.Where(i => i.TEAM_ID == shift.TEAM_ID).ToList();
                                                foreach (var ps in teamNowPerson)
                                                {
                                                    var shiftDetail = new T_FM_DEPARTMENT_SCHEDULING_DETAIL()
                                                    {
                                                        ID = Guid.NewGuid(),
                                                        DEPARTMENT_SCHEDULING_ID = shift.ID,
                                                        PERSON_ID = ps.PERSON_ID,
                                                        ORG_ID = filter.OrgId
                                                    };
                                                    shiftDetailList.Add(shiftDetail);
                                                }
                                            }

                                        }
                                    }
                                    // Only working days advance the day count, so rest days do not
                                    // use up days of a class's cycle.
                                    num++;
                                }
                        }


                        #endregion
                        sh.CURR_TIME = (perEndDay.AddDays(1));//修改当前时间
                    }
                }
              //提交数据
                UnifiedCommit(() =>
                   {
                       // Empty lists skip the batch add calls, so a run that produces no days
                       // still reaches the configuration update.
                       if (shiftList.Any())
                           BantchAddEntityNoCommit(shiftList);//新增部门排班
                       if (shiftDetailList.Any())

                           BantchAddEntityNoCommit(shiftDetailList);//新增部门排班人员
                       // Every loaded configuration is updated, including ones whose department
                       // was not matched and whose CURR_TIME did not change.
                       BantchUpdateEntityNoCommit(configData);//修改配置表的时间

                   });
                // A run that finds no matching configurations still returns true.
                return true;
            });
        }
        #region 级联
        /// <summary>
        /// Depth-first, each node is appended before its descendants, so a parent always comes
        /// ahead of its children in the flat list.
        /// </summary>
        private void GetCascaderOptions(List<ControlNodelModel> options, IEnumerable<TreeNode<T_FM_DEPARTMENT>> nodes)
        {
            foreach (var node in nodes)
            {
                // Nodes with and without children produce the same entry; only nodes with children
                // recurse.
                if (node.Children.Any())
                {
                    options.Add(new ControlNodelModel() { Value = node.Node.ID.ToString(), Label = node.Node.NAME });
                    GetCascaderOptions(options, node.Children);
                }
                else
                {
                    options.Add(new ControlNodelModel() { Value = node.Node.ID.ToString(), Label = node.Node.NAME });
                }
            }
        }


        #endregion 级联
    }
}
