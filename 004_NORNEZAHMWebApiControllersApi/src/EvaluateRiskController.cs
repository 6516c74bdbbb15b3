/*
 * Exposes HTTP endpoints for risk evaluation records, reachable under two route prefixes, and
 * combines generic query, update and delete calls from the base controller with three custom
 * operations. FullUpdate takes a risk record with its eight child link collections, detaches them,
 * and writes the record and each non-empty collection inside one UnifiedCommit.
 * getRiskLevelCountData loads active risks and non-deleted areas for an organization and counts
 * risks by evaluation level for each area. GetImportData stores each uploaded spreadsheet in a
 * temporary folder, reads its first table and hands it to InsertModel, which turns every row into
 * a risk record plus link rows, creates lookup records for names it cannot find, and saves the
 * batch in one UnifiedCommit.
 */
using System;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Collections.Generic;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;

using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Newtonsoft.Json;
using NORNEZA.BaseData.Services;
using System.Data;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 风险评估表管理接口
    /// </summary>
    [Route("api/HM/HMEvaluateRisk")]
    [Route("api/HM/EvaluateRisk")]
    public class EvaluateRiskController : AuthorizeApiController<T_HM_EVALUATE_RISK>
    {
        /// <summary>
        /// 全量更新
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody]T_HM_EVALUATE_RISK entity)
        {
            // The body runs inside SafeExecute, and true is returned only after UnifiedCommit has
            // returned, so an exception raised while saving never reaches the return line.
            return SafeExecute(() =>
            {
                // The eight child collections are copied into locals first, because the navigation
                // properties are cleared below and the lists would otherwise be lost.
                var workduty = entity.Nav_EvaluateRiskWorkduty;
                var facilities = entity.Nav_EvaluateRiskFacilities;
                var equipment = entity.Nav_EvaluateRiskEquipment;
                var Individual = entity.Nav_EvaluateRiskIndividualMeasures;
                var Engineering = entity.Nav_EvaluateRiskEngineeringMeasures;
                var Management = entity.Nav_EvaluateRiskManagementMeasures;
                var Education = entity.Nav_EvaluateRiskEducationMeasures;
                var Emergency = entity.Nav_EvaluateRiskEmergencyMeasures;
                // Clearing the navigation properties means UpdateEntityNoCommit receives the risk
                // record on its own; the children are written separately by the batch saves that
                // follow.
                entity.Nav_EvaluateRiskWorkduty = null;
                entity.Nav_EvaluateRiskFacilities = null;
                entity.Nav_EvaluateRiskEquipment = null;
                entity.Nav_EvaluateRiskIndividualMeasures = null;
                entity.Nav_EvaluateRiskEngineeringMeasures = null;
                entity.Nav_EvaluateRiskManagementMeasures = null;
                entity.Nav_EvaluateRiskEducationMeasures = null;
                entity.Nav_EvaluateRiskEmergencyMeasures = null;

                // Every write in this block uses a NoCommit variant, grouped under one
                // UnifiedCommit so the record and its children are submitted together.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    // A child list is saved only when it is non-null and has at least one item; a
                    // null or empty list writes nothing, and no step here removes child rows that
                    // already exist.
                    if (workduty != null && workduty.Any())
                        BantchSaveEntityNoCommit(workduty);
                    if (facilities != null && facilities.Any())
                        BantchSaveEntityNoCommit(facilities);
                    if (equipment != null && equipment.Any())
                        BantchSaveEntityNoCommit(equipment);
                    if (Individual != null && Individual.Any())
                        BantchSaveEntityNoCommit(Individual);
                    if (Engineering != null && Engineering.Any())
                        BantchSaveEntityNoCommit(Engineering);
                    if (Management != null && Management.Any())
                        BantchSaveEntityNoCommit(Management);
                    if (Education != null && Education.Any())
                        BantchSaveEntityNoCommit(Education);
                    if (Emergency != null && Emergency.Any())
                        BantchSaveEntityNoCommit(Emergency);
                });
                return true;
            });
        }

        /// <summary>
        /// Response wrapper for getRiskLevelCountData, holding one entry per area.
        /// </summary>
        public class levelCountData
        {
            public List<riskLevelCountModel> RISKLEVELCOUNTS { get; set; }
        }

        /// <summary>
        /// Per-area tally: LEVEL1 to LEVEL4 count risks at the Major, Large, General and Lower
        /// evaluation levels, and LEVEL holds the number of the most severe level present.
        /// </summary>
        public class riskLevelCountModel
        {
            public string NAME { get; set; }
            /// <summary>
            /// getRiskLevelCountData always sets this to 1, 2, 3 or 4; 4 is also used when an area
            /// has no risks at all.
            /// </summary>
            public int LEVEL { get; set; }
            public int LEVEL1 { get; set; }
            public int LEVEL2 { get; set; }
            public int LEVEL3 { get; set; }
            public int LEVEL4 { get; set; }
        }

        /// <summary>
        ///风险评估表分区数量统计
        /// </summary>
        [HttpPost, Route("getRiskLevelCountData")]
        public JsonActionResult<levelCountData> getRiskLevelCountData([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {

                // The organization comes from the request filter and scopes both queries below
                // through BaseFilter.
                var orgId = filter.GetOrgId();
                BaseFilter f = new BaseFilter(orgId);
                // SelectField limits the risk query to the area id, the area name reached through
                // Nav_Area and the evaluation level, which are the only fields the counting reads.
                f.SelectField = new string[]
                {
                    nameof(T_HM_EVALUATE_RISK.AREA_ID),
                    $"{nameof(T_HM_EVALUATE_RISK.Nav_Area)}.{nameof(T_HM_RISK_AREA.NAME)}",
                    nameof(T_HM_EVALUATE_RISK.EVALUATE_LEVEL)
                };

                // Only risks whose STATUS equals 0 are counted.
                var risks = GetEntities<T_HM_EVALUATE_RISK>(t => t.STATUS == 0, f);

                // Areas are loaded separately so that every non-deleted area appears in the
                // result, including areas with no matching risks, which get four zero counts.
                var areas = GetEntities<T_HM_RISK_AREA>(t => t.IS_DELETED == false, new BaseFilter(orgId));
                var riskCount = new levelCountData();
                var list = new List<riskLevelCountModel>();
                // Each area scans the risk list four times, once per level; a risk whose AREA_ID
                // matches no loaded area, or whose level is none of the four, is not counted
                // anywhere.
                foreach (var itemArea in areas)
                {
                    var riskModel = new riskLevelCountModel();
                    riskModel.NAME = itemArea.NAME;
                    riskModel.LEVEL1 = risks.Count(t => t.AREA_ID == itemArea.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                    riskModel.LEVEL2 = risks.Count(t => t.AREA_ID == itemArea.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                    riskModel.LEVEL3 = risks.Count(t => t.AREA_ID == itemArea.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                    riskModel.LEVEL4 = risks.Count(t => t.AREA_ID == itemArea.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);

                    // LEVEL picks the most severe level with a non-zero count. Example: LEVEL1 =
                    // 0, LEVEL2 = 3, LEVEL3 = 5 gives LEVEL = 2. Counts are never negative, so the
                    // four branches cover every case and LEVEL is never left at 0.
                    if (riskModel.LEVEL1 > 0)
                    {
                        riskModel.LEVEL = 1;
                    }
                    else if (riskModel.LEVEL1 == 0 && riskModel.LEVEL2 > 0)
                    {
                        riskModel.LEVEL = 2;
                    }
                    else if (riskModel.LEVEL1 == 0 && riskModel.LEVEL2 == 0 && riskModel.LEVEL3 > 0)
                    {
                        riskModel.LEVEL = 3;
                    }
                    else if (riskModel.LEVEL1 == 0 && riskModel.LEVEL2 == 0 && riskModel.LEVEL3 == 0)
                    {
                        // Reached whenever the first three counts are all zero, whether or not
                        // LEVEL4 is above zero, so an area without risks also reports level 4.
                        riskModel.LEVEL = 4;
                    }
                    list.Add(riskModel);
                }
                // Areas keep the order in which GetEntities returned them.
                riskCount.RISKLEVELCOUNTS = list;
                return riskCount;
            });
        }

        /// <summary>
        /// 获取导入数据
        /// </summary>
        [HttpPost, Route("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportData()
        {
            return SafeExecute(() =>
            {
                // Imported rows belong to the organization of the current session, which is passed
                // on to InsertModel.
                var orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId;
                var request = HttpContext.Request;
                var orgIdStr = request.Form["OrgId"];
                var result = new ImportDataModel();
                // Uploads are written to a tempImportFiles folder under the application's base
                // directory, which is created on first use.
                var importPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "tempImportFiles");
                if (!System.IO.Directory.Exists(importPath))
                    System.IO.Directory.CreateDirectory(importPath);
                // Each uploaded file is processed in turn; result is reassigned for every file, so
                // the returned message is the one from the last file.
                foreach (var item in request.Form.Files)
                {
                    var file = item;

                    // Path.GetFileName keeps only the last segment of the client-supplied name,
                    // and the name gets a prefix in the format yyyy_MM_dd_hh_mm_ss plus an
                    // underscore, where hh is the 12-hour clock.
                    var filePath = System.IO.Path.Combine(importPath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" + System.IO.Path.GetFileName(file.FileName));
                    // The import folder is normalized to a full path ending in exactly one
                    // directory separator, so the prefix test below cannot match a sibling folder
                    // whose name merely begins with tempImportFiles.
                    var fullImportPath = System.IO.Path.GetFullPath(importPath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                    // A file name whose resolved path falls outside the import folder is rejected
                    // with an exception before anything is written.
                    if (!System.IO.Path.GetFullPath(filePath).StartsWith(fullImportPath, StringComparison.Ordinal))
                        throw new Exception("文件名无效");
                    // The whole upload is buffered in a byte array sized from file.Length and then
                    // copied to disk.
                    byte[] bytes = new byte[file.Length];
                    var stream = file.OpenReadStream();
                    stream.Read(bytes, 0, (int)file.Length);
                    // FileMode.CreateNew throws if a file of that name already exists, which
                    // happens when the same client file name arrives with the same timestamp text.
                    using (var fs = new FileStream(filePath, FileMode.CreateNew))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Flush();
                        fs.Close();
                    }
                    // The reader gets a dictionary with one entry, key 0 and value 1, and only
                    // Tables[0] of the returned DataSet is used.
                    Dictionary<int, int> dicsheetModels = new Dictionary<int, int>();
                    dicsheetModels.Add(0, 1);
                    var dataSet = FileUtils.ReadExcelByOledb(filePath, dicsheetModels);
                    string msg = string.Empty;
                    // InsertModel either throws or sets msg to its success text; its bool result
                    // is not used further.
                    var res = InsertModel(dataSet.Tables[0], orgId, ref msg);

                    // An error while deleting the temporary file is swallowed so that the import's
                    // outcome is still returned.
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch
                    {
                    }
                    // The same message fills both Data and MessageList.
                    result.Data = msg;
                    result.MessageList = new List<string> { msg };
                }

                return result;
                 
            });
        }

        /// <summary>
        /// Converts the first-sheet table into risk records, starting at row 0. Columns by index: 0
        /// area, 1 identification, 2 equipment names, 3 posts, 4 risk source, 5 risk type, 6 place,
        /// 7 to 10 the L, E, C and score values, 11 evaluation level, 12 to 16 engineering,
        /// management, individual, education and emergency measures, 17 level, 18 liable
        /// department, 19 liable approval role.
        /// </summary>
        public bool InsertModel(DataTable dtSource, Guid? orgId, ref string Msg, int rowIndex = 1)
        {
            var madeById = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
            // rowIndex defaults to 1, so a null table or one with zero rows throws with the
            // no-data message; Msg is set before the throw, so the text also reaches the caller's
            // ref variable.
            if (dtSource == null || dtSource.Rows.Count < rowIndex)
            {
                Msg = "未获取到导入数据";
                throw new Exception(Msg);
            }
            var count = dtSource.Rows.Count;
            // A caller that passes in a non-empty Msg stops here with that text as the exception
            // message; GetImportData always passes an empty string.
            if (!string.IsNullOrEmpty(Msg))
            {
                throw new Exception(Msg);
            }

            // Records and link rows are gathered in these lists during the row loop and are
            // written together only after every row has been read.
            List<T_HM_EVALUATE_RISK> riskAll = new List<T_HM_EVALUATE_RISK>();
            List<T_HM_EVALUATE_RISK_EQUIPMENT> addEquipment = new List<T_HM_EVALUATE_RISK_EQUIPMENT>();
            List<T_HM_EVALUATE_RISK_WORKDUTY> addWorkduty = new List<T_HM_EVALUATE_RISK_WORKDUTY>();
            List<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES> addINDIVIDUAL = new List<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES>();
            List<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES> addENGINEERING = new List<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES>();
            List<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES> addMANAGEMENT = new List<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES>();
            List<T_HM_EVALUATE_RISK_EDUCATION_MEASURES> addEDUCATION = new List<T_HM_EVALUATE_RISK_EDUCATION_MEASURES>();
            List<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES> addEMERGENCY = new List<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES>();

            // Departments and approval roles are loaded once, scoped to orgId, and matched in
            // memory; the other lookups in the loop call GetEntity for each cell.
            var deps = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED == false, new BaseFilter(orgId));
            var pfApprovalRoles = GetEntities<T_PF_APPROVAL_ROLE>(t => t.IS_DELETED == false, new BaseFilter(orgId));
            var nowDate = DateTime.Now;
            // An exception in any row, such as decimal.Parse on non-numeric text, leaves the loop
            // before UnifiedCommit, so none of the collected lists is saved.
            for (int i = 0; i < count; i++)
            {
                var templ = new T_HM_EVALUATE_RISK();
                // Each row gets a fresh id up front so the link rows built below can reference it
                // through EVALUATION_RISK_ID before anything is saved.
                templ.ID = Guid.NewGuid();
                templ.ORG_ID = orgId;
                // Lookup pattern used for most columns: find a record whose NAME equals the
                // trimmed cell text; otherwise create one with a new id and the org, point the
                // risk at it and pass it to AddEntity, which is called outside the UnifiedCommit
                // below.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][0].ToString().Trim()))
                {
                    var area = GetEntity<T_HM_RISK_AREA>(t => t.NAME == dtSource.Rows[i][0].ToString().Trim());
                    if (area != null)
                    {
                        templ.AREA_ID = area.ID;
                    }
                    else
                    {
                        var model = new T_HM_RISK_AREA();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][0].ToString().Trim();
                        model.ORG_ID = orgId;

                        templ.AREA_ID = model.ID;
                        AddEntity(model);
                    }
                }
                // Identification column; an exact match of the trimmed text against the literal
                // 设备设施 also makes column 2 be read as equipment names.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][1].ToString().Trim()))
                {
                    var identifying = GetEntity<T_HM_IDENTIFYING>(t => t.NAME == dtSource.Rows[i][1].ToString().Trim());
                    if (identifying != null)
                    {
                        templ.IDENTIFYING_ID = identifying.ID;
                    }
                    else
                    {
                        var model = new T_HM_IDENTIFYING();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][1].ToString().Trim();
                        model.ORG_ID = orgId;
                                                
                        templ.IDENTIFYING_ID = model.ID;
                        AddEntity(model);
                    }
                    if (dtSource.Rows[i][1].ToString().Trim() == "设备设施")
                    {
                        // Column 2 is split on the '、' separator with empty entries dropped.
                        // Example: "A、B、、C" yields A, B and C and so three equipment link rows;
                        // the parts themselves are not trimmed.
                        var equipments = dtSource.Rows[i][2].ToString().Trim().Split(new[] { '、' }, StringSplitOptions.RemoveEmptyEntries);
                        if (equipments.Length > 0)
                        {
                            foreach (var Item in equipments)
                            {
                                // Each part yields one link row, and the equipment is found or
                                // created by name in the same way as the area column.
                                var equipment = GetEntity<T_HM_EQUIPMENT>(t => t.NAME == Item);
                                var equipmentList = new T_HM_EVALUATE_RISK_EQUIPMENT();
                                equipmentList.ORG_ID = orgId;
                                equipmentList.EVALUATION_RISK_ID = templ.ID;
                                if (equipment != null)
                                {
                                    equipmentList.EQUIPMENT_ID = equipment.ID;
                                }
                                else
                                {
                                    var model = new T_HM_EQUIPMENT();
                                    model.ID = Guid.NewGuid();
                                    model.NAME = Item;
                                    model.ORG_ID = orgId;

                                    equipmentList.EQUIPMENT_ID = model.ID;
                                    AddEntity(model);
                                }
                                addEquipment.Add(equipmentList);
                            }
                        }
                    }
                } 

                // Column 3 lists posts split the same way; each part becomes a workduty link row
                // pointing at an existing or newly created post.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][3].ToString().Trim()))
                {
                    var workdutys = dtSource.Rows[i][3].ToString().Trim().Split(new[] { '、' }, StringSplitOptions.RemoveEmptyEntries);
                    if (workdutys.Length > 0)
                    {
                        foreach (var Item in workdutys)
                        {
                            var job = GetEntity<T_FM_USER_POST>(t => t.NAME == Item);
                            var workduty = new T_HM_EVALUATE_RISK_WORKDUTY();
                            workduty.ORG_ID = orgId;
                            workduty.EVALUATION_RISK_ID = templ.ID;
                            if (job != null)
                            {
                                workduty.POST_ID = job.ID;
                            }
                            else
                            {
                                var model = new T_FM_USER_POST();
                                model.ID = Guid.NewGuid();
                                model.NAME = Item;
                                model.ORG_ID = orgId;

                                workduty.POST_ID = model.ID;
                                AddEntity(model);
                            }
                            addWorkduty.Add(workduty);
                        }
                    }
                }

                // Only the name is kept on the risk record: both branches leave NAME equal to the
                // trimmed cell text, because the lookup matches on equality, so the branch only
                // decides whether a risk source record is created.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][4].ToString().Trim()))
                {
                    var riskSource = GetEntity<T_HM_RISKSOURCE>(t => t.NAME == dtSource.Rows[i][4].ToString().Trim());
                    if (riskSource != null)
                    {
                        templ.NAME = riskSource.NAME;
                    }
                    else
                    {
                        var model = new T_HM_RISKSOURCE();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][4].ToString().Trim();
                        model.ORG_ID = orgId;

                        templ.NAME = model.NAME;
                        AddEntity(model);
                    }
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][5].ToString().Trim()))
                {
                    var riskType = GetEntity<T_HM_RISK_TYPE>(t => t.NAME == dtSource.Rows[i][5].ToString().Trim());
                    if (riskType != null)
                    {
                        templ.TYPE_ID = riskType.ID;
                    }
                    else
                    {
                        var model = new T_HM_RISK_TYPE();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][5].ToString().Trim();
                        model.ORG_ID = orgId;

                        templ.TYPE_ID = model.ID;
                        AddEntity(model);
                    }
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][6].ToString().Trim()))
                {
                    templ.RISK_PLACE = dtSource.Rows[i][6].ToString().Trim();
                }
                // Columns 7 to 10 are parsed with decimal.Parse under the current culture; an
                // empty cell leaves the field unset, and text that is not a number throws
                // FormatException and ends the import.
                var evaluateL = dtSource.Rows[i][7].ToString().Trim();
                if (!string.IsNullOrEmpty(evaluateL))
                {
                    templ.EVALUATE_L = decimal.Parse(evaluateL);
                }
                if (!string.IsNullOrEmpty(dtSource.Rows[i][8].ToString().Trim()))
                {
                    templ.EVALUATE_E = decimal.Parse(dtSource.Rows[i][8].ToString().Trim());
                }
                if (!string.IsNullOrEmpty(dtSource.Rows[i][9].ToString().Trim()))
                {
                    templ.EVALUATE_C = decimal.Parse(dtSource.Rows[i][9].ToString().Trim());
                }
                if (!string.IsNullOrEmpty(dtSource.Rows[i][10].ToString().Trim()))
                {
                    templ.EVALUATE_SCORE = decimal.Parse(dtSource.Rows[i][10].ToString().Trim());
                }
                // Column 11 is compared with four fixed texts mapped to Major, Large, General and
                // Lower; any other text leaves EVALUATE_LEVEL at the new entity's default.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][11].ToString().Trim()))
                {
                    if (dtSource.Rows[i][11].ToString().Trim() == "重大风险")
                    {
                        templ.EVALUATE_LEVEL = EvaluateLevelEnum.Major;
                    }
                    if (dtSource.Rows[i][11].ToString().Trim() == "较大风险")
                    {
                        templ.EVALUATE_LEVEL = EvaluateLevelEnum.Large;
                    }
                    if (dtSource.Rows[i][11].ToString().Trim() == "一般风险")
                    {
                        templ.EVALUATE_LEVEL = EvaluateLevelEnum.General;
                    }
                    if (dtSource.Rows[i][11].ToString().Trim() == "低风险")
                    {
                        templ.EVALUATE_LEVEL = EvaluateLevelEnum.Lower;
                    }
                }

                // Columns 12 to 16 each hold a single measure name, not a list, so each non-empty
                // cell yields exactly one link row of its measure kind.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][12].ToString().Trim()))
                {
                    var engineeringMeasure = GetEntity<T_HM_ENGINEERING_MEASURES>(t => t.NAME == dtSource.Rows[i][12].ToString().Trim());
                    var engineeringMeasures = new T_HM_EVALUATE_RISK_ENGINEERING_MEASURES();
                    engineeringMeasures.ORG_ID = orgId;
                    engineeringMeasures.EVALUATION_RISK_ID = templ.ID;
                    if (engineeringMeasure != null)
                    {
                        engineeringMeasures.ENGINEERING_MEASURES_ID = engineeringMeasure.ID;
                    }
                    else
                    {
                        var model = new T_HM_ENGINEERING_MEASURES();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][12].ToString().Trim();
                        model.ORG_ID = orgId;

                        engineeringMeasures.ENGINEERING_MEASURES_ID = model.ID;
                        AddEntity(model);
                    }
                    addENGINEERING.Add(engineeringMeasures);
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][13].ToString().Trim()))
                {
                    var managementMeasures = GetEntity<T_HM_MANAGEMENT_MEASURES>(t => t.NAME == dtSource.Rows[i][13].ToString().Trim());
                    var MANAGEMENTnMea = new T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES();
                    MANAGEMENTnMea.ORG_ID = orgId;
                    MANAGEMENTnMea.EVALUATION_RISK_ID = templ.ID;
                    if (managementMeasures != null)
                    {
                        MANAGEMENTnMea.MANAGEMENT_MEASURES_ID = managementMeasures.ID;
                    }
                    else
                    {
                        var model = new T_HM_MANAGEMENT_MEASURES();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][13].ToString().Trim();
                        model.ORG_ID = orgId;

                        MANAGEMENTnMea.MANAGEMENT_MEASURES_ID = model.ID;
                        AddEntity(model);
                    }
                    addMANAGEMENT.Add(MANAGEMENTnMea);
                }


                if (!string.IsNullOrEmpty(dtSource.Rows[i][14].ToString().Trim()))
                {
                    var individualMeasures = GetEntity<T_HM_INDIVIDUAL_MEASURES>(t => t.NAME == dtSource.Rows[i][14].ToString().Trim());
                    var indListiden = new T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES();
                    indListiden.ORG_ID = orgId;
                    indListiden.EVALUATION_RISK_ID = templ.ID;
                    if (individualMeasures != null)
                    {
                        indListiden.INDIVIDUAL_MEASURES_ID = individualMeasures.ID;
                    }
                    else
                    {
                        var model = new T_HM_INDIVIDUAL_MEASURES();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][14].ToString().Trim();
                        model.ORG_ID = orgId;

                        indListiden.INDIVIDUAL_MEASURES_ID = model.ID;
                        AddEntity(model);
                    }
                    addINDIVIDUAL.Add(indListiden);
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][15].ToString().Trim()))
                {
                    var educationMeasures = GetEntity<T_HM_EDUCATION_MEASURES>(t => t.NAME == dtSource.Rows[i][15].ToString().Trim());
                    var educationTrain = new T_HM_EVALUATE_RISK_EDUCATION_MEASURES();
                    educationTrain.ORG_ID = orgId;
                    educationTrain.EVALUATION_RISK_ID = templ.ID;
                    if (educationMeasures != null)
                    {
                        educationTrain.EDUCATION_MEASURES_ID = educationMeasures.ID;
                    }
                    else
                    {
                        var model = new T_HM_EDUCATION_MEASURES();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][15].ToString().Trim();
                        model.ORG_ID = orgId;

                        educationTrain.EDUCATION_MEASURES_ID = model.ID;
                        AddEntity(model);
                    }
                    addEDUCATION.Add(educationTrain);
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][16].ToString().Trim()))
                {
                    var emergencyMeasures = GetEntity<T_HM_EMERGENCY_MEASURES>(t => t.NAME == dtSource.Rows[i][16].ToString().Trim());
                    var emergencyEva = new T_HM_EVALUATE_RISK_EMERGENCY_MEASURES();
                    emergencyEva.ORG_ID = orgId;
                    emergencyEva.EVALUATION_RISK_ID = templ.ID;
                    if (emergencyMeasures != null)
                    {
                        emergencyEva.EMERGENCY_MEASURES_ID = emergencyMeasures.ID;
                    }
                    else
                    {
                        var model = new T_HM_EMERGENCY_MEASURES();
                        model.ID = Guid.NewGuid();
                        model.NAME = dtSource.Rows[i][16].ToString().Trim();
                        model.ORG_ID = orgId;

                        emergencyEva.EMERGENCY_MEASURES_ID = model.ID;
                        AddEntity(model);
                    }
                    addEMERGENCY.Add(emergencyEva);
                }
                // Column 17 maps four fixed texts to FMDepartmentType values; any other text
                // leaves LEVEL unchanged.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][17].ToString().Trim()))
                {
                    if (dtSource.Rows[i][17].ToString().Trim() == "公司级")
                    {
                        templ.LEVEL = FMDepartmentType.公司;
                    }
                    if (dtSource.Rows[i][17].ToString().Trim() == "部门级")
                    {
                        templ.LEVEL = FMDepartmentType.部门;
                    }
                    if (dtSource.Rows[i][17].ToString().Trim() == "车间级")
                    {
                        templ.LEVEL = FMDepartmentType.车间;
                    }
                    if (dtSource.Rows[i][17].ToString().Trim() == "班组级")
                    {
                        templ.LEVEL = FMDepartmentType.班组;
                    }
                }

                // The liable department is matched against the preloaded deps list; when no
                // department has that name, DEPARTMENT_LIABLE_ID stays unset and no department is
                // created.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][18].ToString().Trim()))
                {
                    var departmentLiable = deps.FirstOrDefault(t => t.NAME == dtSource.Rows[i][18].ToString().Trim());
                    if (departmentLiable != null)
                    {
                        templ.DEPARTMENT_LIABLE_ID = departmentLiable.ID;
                    }
                    else
                    {
                        var depName = dtSource.Rows[i][18].ToString().Trim();
                    }
                }
                // The liable post is matched against approval role names in the same way; unlike
                // most other columns, an unknown name is ignored rather than created.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][19].ToString().Trim()))
                {
                    var PostLiable = pfApprovalRoles.FirstOrDefault(t => t.NAME == dtSource.Rows[i][19].ToString().Trim());
                    if (PostLiable != null)
                        templ.POST_LIABLE_ID = PostLiable.ID;
                }
                // Every row is added, including rows whose cells were all empty.
                riskAll.Add(templ);
            }

            // Risk records are written before their link rows. The risk, equipment and workduty
            // lists go through BantchSaveEntityNoCommit, while the five measure lists use
            // BantchAddEntityNoCommit.
            UnifiedCommit(() =>
            {
                BantchSaveEntityNoCommit(riskAll);
                if (addEquipment != null && addEquipment.Any())
                    BantchSaveEntityNoCommit(addEquipment);
                if (addWorkduty != null && addWorkduty.Any())
                    BantchSaveEntityNoCommit(addWorkduty);
                if (addINDIVIDUAL != null && addINDIVIDUAL.Any())
                    BantchAddEntityNoCommit(addINDIVIDUAL);
                if (addENGINEERING != null && addENGINEERING.Any())
                    BantchAddEntityNoCommit(addENGINEERING);
                if (addMANAGEMENT != null && addMANAGEMENT.Any())
                    BantchAddEntityNoCommit(addMANAGEMENT);
                if (addEDUCATION != null && addEDUCATION.Any())
                    BantchAddEntityNoCommit(addEDUCATION);
                if (addEMERGENCY != null && addEMERGENCY.Any())
                    BantchAddEntityNoCommit(addEMERGENCY);
            });
            // Msg is set only after UnifiedCommit has returned.
            Msg = "导入成功！";
            return true;
        }

        /// <summary>
        /// 查询所有风险评估表
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK>> Entities([FromBody]KeywordFilter filter)
        {
            // List query over risk records, shaped only by the filter and carried out by the base
            // controller.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询所有风险评估表（带排序）
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Same list query through the base controller's ordered variant.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 风险评估表分页查询(带排序)
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RISK> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // Paged query carried out by the base controller's WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 风险评估表分页查询(带排序)
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RISK> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Paged query through the base controller's ordered variant.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除风险评估表
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Deletes the record with the given id through the base controller's WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新风险评估表
        /// </summary>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_EVALUATE_RISK entity)
        {
            // Updates only the record passed in; unlike FullUpdate, this method does not save
            // child collections on its own.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新风险评估表
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_HM_EVALUATE_RISK> entity)
        {
            // The null-conditional hands null to WitBantchUpdate when the request body is missing,
            // instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除风险评估表
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Deletes several records through WitRealBatchDelete, which interprets the ids string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取风险评估表
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RISK> Get([FromBody]KeywordFilter filter)
        {
            // Returns a single record matching the filter, through the base controller's
            // WitEntity.
            return WitEntity(null, filter);
        }
    }
}
