/*
 * Exposes HTTP endpoints for department scheduling: a full update that saves a schedule together
 * with its person details, a clear operation that removes a department's future schedules, and an
 * Excel import that creates schedules from uploaded rows. Each endpoint runs inside SafeExecute
 * and groups its NoCommit writes inside one UnifiedCommit call. The import endpoint stores each
 * uploaded file in a temporary folder, reads it into a DataSet and hands the first table to
 * InsertModelUser, which builds and batch-adds the schedules.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/DepartmentScheduling")]
    public class DepartmentSchedulingController : AuthorizeApiController<T_FM_DEPARTMENT_SCHEDULING>
    {
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody]T_FM_DEPARTMENT_SCHEDULING entity)
        {
            return SafeExecute(()=> {
                var detail = entity.Nav_DepartmentSchedulingDetail;//编辑时发送过来的排班人员详情
                // Deleted details are ignored, so rows A, A(deleted), B pass, while rows A, A, B
                // report A as a duplicate.
                var repeatPersonIds = detail.Where(t => !t.IS_DELETED).GroupBy(x => x.PERSON_ID).Where(x => x.Count() > 1).Select(t => t.Key) ;//前端发送过来的重复排班人员
                if (repeatPersonIds.Any()) 
                {
                    var p = new BaseFilter(entity.ORG_ID);
                    p.SelectField = new List<string> { "NAME" };
                    // Only NAME is loaded, because the names are only needed for the error text.
                    var ps = GetEntities <T_FM_PERSON>(t => repeatPersonIds.Contains(t.ID), p);
                    var name = string.Join(",", ps.Select(i => i.NAME));
                    throw new Exception(name + "重复,不允许重复添加人员!");
                }
                // The details were already captured in detail above, so they are still saved
                // below.
                entity.Nav_DepartmentSchedulingDetail = null;  //不走自动更新(自动更新已经关闭了只更新当前指定字段), 因为下面先单独更新了排班人员详情 所以不需要自动更新
                // MinValue is the default of an unset DateTime, so DATE_TIME falls back to
                // START_TIME only when the client left it empty.
                if (entity.DATE_TIME == DateTime.MinValue)
                {
                    entity.DATE_TIME = entity.START_TIME;//因为没有时间欄位所以複製這兩欄位的值
                }
                // The schedule update and the detail batch save are staged in the same
                // UnifiedCommit call.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    BantchSaveEntityNoCommit(detail);
                });
                return true;
            });
        }

        /// <summary>
        /// Keyword carries the department id and Parameter1 an optional comma-separated list of
        /// calendar config ids; an empty Keyword deletes nothing but still returns true.
        /// </summary>
        [HttpPost]
        [Route("ClearRun")]
        public JsonActionResult<bool> ClearRun([FromBody]KeywordFilter filter)  //清空在今天以后的数据
        {
            return SafeExecute(() =>
            {
                // The organisation's base config must exist, otherwise error code 010002 is
                // raised.
                var config = GetEntityByRedis<T_FM_BASE_CONFIG>(filter.GetOrgId().ToString(), filter.GetOrgId());
                if (config == null)
                    ThrowError("010002");
                if (!string.IsNullOrWhiteSpace(filter.Keyword))
                {
                    // A null or empty Parameter1 gives no ids, which means every matching config
                    // of the department; a malformed id makes Guid.Parse throw.
                    var configIds = filter.Parameter1?.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)?.Select(i=>Guid.Parse(i)) ?? Enumerable.Empty<Guid>();
                    // Only configs with ENABLE_STATUS 0 whose END_TIME is still in the future are
                    // reset.
                    Expression<Func<T_FM_DEPARTMENT_CALENDAR_CONFIG, bool>> exp = i => i.DEPARTMENT_ID == new Guid(filter.Keyword) && i.ENABLE_STATUS == 0 && i.END_TIME > DateTime.Now;
                    if (configIds.Any())
                    {
                        exp =exp.And(i=>configIds.Contains(i.ID)); 
                    }
                    var departmentConfig = GetEntities<T_FM_DEPARTMENT_CALENDAR_CONFIG>(exp, new BaseFilter(filter.GetOrgId()));
                    if (departmentConfig != null && departmentConfig.Any())  //當所有都刪除后把对应的日历配置的当前时间更新为下一天, 便于生成该日历配置时使用
                    {
                        // Running at 15:00 on the 10th sets CURR_TIME to 00:00 on the 11th.
                        departmentConfig.ForEach(x => x.CURR_TIME = DateTime.Now.Date.AddDays(1));
                    }
                    UnifiedCommit(() =>
                    {
                        // Details are matched through their parent schedule with the same filter
                        // as the schedules on the next line, and only schedules later than this
                        // moment are removed, so earlier ones today are kept.
                        DeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(i => i.Nav_DepartmentScheduling.DEPARTMENT_ID == new Guid(filter.Keyword) && (!configIds.Any() || configIds.Contains(i.Nav_DepartmentScheduling.DEPARTMENT_CALENDAR_CONFIG_ID.Value))  && i.Nav_DepartmentScheduling.DATE_TIME > DateTime.Now);
                        DeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING>(i => i.DEPARTMENT_ID == new Guid(filter.Keyword) && (!configIds.Any() || configIds.Contains(i.DEPARTMENT_CALENDAR_CONFIG_ID.Value)) && i.DATE_TIME > DateTime.Now);
                        if (departmentConfig != null && departmentConfig.Any())
                        {
                            BantchUpdateEntityNoCommit(departmentConfig);
                        }
                    });
                }
                return true;
            });
        }

        [HttpPost]
        [Route("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportDataUser()
        {
            return SafeExecute(() =>
            {
                var orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId;                  
                var request = HttpContext.Request;
                string ss = request.Form["OrgId"];
                var model = new ImportDataModel();
                #region 文件上传部分
                // The temporary folder under the application base directory is created on first
                // use.
                string filepath = Path.Combine(System.AppContext.BaseDirectory, "tempImportFiles");
                if (!Directory.Exists(filepath))
                    Directory.CreateDirectory(filepath);
                foreach (IFormFile file in request.Form.Files)
                {
                    var PostedFile = file;
                    string path = Path.Combine(filepath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" +
                          Path.GetFileName(PostedFile.FileName));
                    // The trailing separator keeps a sibling folder that shares the prefix from
                    // passing the check below.
                    string fullBase = Path.GetFullPath(filepath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    if (!Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                        throw new Exception("文件名无效");
                    byte[] buffer = new byte[PostedFile.Length];
                    Stream myStream = PostedFile.OpenReadStream();
                    myStream.Read(buffer, 0, (int)PostedFile.Length);
                    // CreateNew throws if the file already exists, for example when the same name
                    // is uploaded twice within one second.
                    using (FileStream fstream = new FileStream(path, FileMode.CreateNew))
                    {
                        fstream.Write(buffer, 0, buffer.Length);
                        fstream.Flush();
                        fstream.Close();
                    }

                    var dataSet = FileUtils.ReadExcelByOledb(path, new Dictionary<int, int>() { { 0, 1 } });

                    string Msg = string.Empty;
                    // Only the first sheet's table is imported.
                    bool result = this.InsertModelUser(dataSet.Tables[0], orgId, ref Msg);
                    try
                    {
                        // A failed delete is ignored so that the import result is still returned.
                        System.IO.File.Delete(path);
                    }
                    catch
                    {
                    }
                    // With several files, the model keeps the message of the last one.
                    model.Data = Msg;
                    model.MessageList = new List<string> { Msg };
                }
                #endregion
                return model;
            });
        }

        /// <summary>
        /// Column 0 holds the team name, column 1 the date that also serves as the start time, and
        /// column 2 the end time; with the default rowIndex of 1, an empty table throws.
        /// </summary>
        public bool InsertModelUser(DataTable dtSource,Guid? orgId,ref string Msg, int rowIndex = 1)
        {
            if (dtSource == null || dtSource.Rows.Count < rowIndex)
            {
                Msg = "未获取到导入数据";
                throw new Exception(Msg);
            }
            var length = dtSource.Rows.Count;

            // A non-empty Msg passed in by the caller aborts the import.
            if (!string.IsNullOrEmpty(Msg))
            {
                throw new Exception(Msg);
            }
            var items = new List<T_FM_DEPARTMENT_SCHEDULING>();
            // All non-deleted teams of the organisation are loaded once and matched by exact
            // trimmed name.
            var teams = GetEntities<T_FM_TEAM>(t => t.IS_DELETED == false, new NORNEZA.Infrastructure.Core.BaseFilter(orgId));
            for (int i = 0; i < length; i++)
            {
                T_FM_DEPARTMENT_SCHEDULING entity = new T_FM_DEPARTMENT_SCHEDULING();
                entity.ID = Guid.NewGuid();
                
                var teamName = dtSource.Rows[i][0].ToString().Trim();
                var team = teams.FirstOrDefault(t => t.NAME == teamName);

                // One unknown team aborts the whole import, and because items are only added after
                // the loop, nothing is saved.
                if (team == null)
                {
                    Msg = "未能找到对应班组";
                    throw new Exception(Msg);
                }

                entity.TEAM_ID = team.ID;
                // DateTime.Parse uses the current culture and throws on text it cannot read.
                entity.DATE_TIME = DateTime.Parse(dtSource.Rows[i][1].ToString().Trim());
                entity.START_TIME = DateTime.Parse(dtSource.Rows[i][1].ToString().Trim());
                entity.END_TIME = DateTime.Parse(dtSource.Rows[i][2].ToString().Trim());
                entity.ORG_ID = orgId;
                items.Add(entity);
            }

            UnifiedCommit(() => {
                if (items != null && items.Any())
                    BantchAddEntityNoCommit(items);
            });
            // The success text is returned to the caller through the ref parameter.
            Msg = "导入成功！";
            return true;
        }
    }
}
