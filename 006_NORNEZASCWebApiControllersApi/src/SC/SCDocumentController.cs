/*
 * Saves a document library record together with its detail rows and their attached files. The
 * request arrives as a nested graph. Files are gathered off each detail into one flat list, and
 * the detail's file link is cleared. The library, the details and the gathered files are then
 * written as three separate sets inside one unified commit.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.SC;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    /// <summary>
    /// 文档库信息API
    /// </summary>
    [Route("api/SC/SCDocumentLibrary")]
    public class SCDocumentController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.SC.SC.T_SC_DOCUMENT_LIBRARY>
    {
        /// <summary>
        /// 保存文档库信息及明细、附件
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] NORNEZA.MS.Domain.Entities.SC.SC.T_SC_DOCUMENT_LIBRARY entity)
        {
            return SafeExecute(() =>
            {
                var Nav_Details = entity.Nav_Details;
                var Files = new List<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE>();
                Nav_Details.ForEach(t =>
                {
                    if (t.Nav_Files != null && t.Nav_Files.Count() > 0)
                    {
                        Files.AddRange(t.Nav_Files);
                        // After this step the files live only in the flat list, so the detail rows
                        // are saved without them and the files are saved once on their own.
                        t.Nav_Files = null;
                    }
                }
                );
                // All three writes use the no-commit variants inside one unified commit, so they
                // are meant to land together.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (Nav_Details != null && Nav_Details.Any()) BantchSaveEntityNoCommit(Nav_Details);
                    if (Files != null && Files.Any()) BantchSaveEntityNoCommit(Files);
                });
                return true;
            });
        }
    }
}
