/*
 * Accepts a posted T_OG_RELATED record with its nested users, agreements and qualifications, and
 * writes the whole graph through the controller's batch save methods. FullUpdate first takes each
 * nested collection off its parent by setting the navigation property to null. It then sorts every
 * child into a delete list or an update list by the child's own IS_DELETED flag. Agreement dates
 * are checked during that pass, before anything is written. All writes then run inside one
 * UnifiedCommit delegate: deleted rows child-first, then the root update, then kept rows
 * parent-first.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;
using System.Net.Http;
using NORNEZA.MS.Domain.Entities.OG;

namespace NORNEZA.SC.WebApi.Controllers.Api.OG
{
    [Route("api/OG/OGRelated")]
    public class OGRelatedController: AuthorizeApiController<T_OG_RELATED>
    {
        #region 扩展函数
        /// <summary>
        /// Every list below is filled only by the sorting pass. An entity whose collections are all
        /// null therefore reaches the save step with just the root update, and the lambda returns
        /// true after UnifiedCommit returns.
        /// </summary>
        [Route("FullUpdate"), HttpPost]
        public JsonActionResult<bool> FullUpdate([FromBody] T_OG_RELATED entity)
        {
            return SafeExecute(() =>
            {
                List<T_OG_RELATED_USER_INSURANCE> update_Nav_Users_Insurances = new List<T_OG_RELATED_USER_INSURANCE>();

                List<T_OG_RELATED_USER_HEALTH> update_Nav_Users_Healths = new List<T_OG_RELATED_USER_HEALTH>();

                List<T_OG_RELATED_USER_SIGN> update_Nav_Users_Signs = new List<T_OG_RELATED_USER_SIGN>();
                // The users collection is captured before the entity's property is cleared, so the
                // loop below still walks it.
                var list_Nav_Users = entity.Nav_Users;
                List<T_OG_RELATED_USER_INSURANCE> del_Nav_Users_Insurances = new List<T_OG_RELATED_USER_INSURANCE>();

                List<T_OG_RELATED_USER_HEALTH> del_Nav_Users_Healths = new List<T_OG_RELATED_USER_HEALTH>();

                List<T_OG_RELATED_USER_SIGN> del_Nav_Users_Signs = new List<T_OG_RELATED_USER_SIGN>();
                List<T_OG_RELATED_USER> del_Nav_Users = new List<T_OG_RELATED_USER>();
                List<T_OG_RELATED_USER> update_Nav_Users = new List<T_OG_RELATED_USER>();
                // Unlike the agreement and qualification branches, this one also needs at least
                // one user. An empty Nav_Users list is left on the entity and goes into
                // UpdateEntityNoCommit as it is.
                if (entity.Nav_Users != null && entity.Nav_Users.Any())
                {
                    // Clearing the navigation properties leaves the root and each user with no
                    // children attached. Every child reaches the save step only through the lists
                    // built here.
                    entity.Nav_Users = null;
                    list_Nav_Users.ForEach(t =>
                    {
                        if (t.Nav_Insurances != null)
                        {
                            var items = t.Nav_Insurances;
                            t.Nav_Insurances = null;
                            items.ForEach(i =>
                            {
                                // Sorting follows each item's own flag, not its parent's: a kept
                                // insurance under a user marked deleted still lands in the update
                                // list.
                                if (i.IS_DELETED)
                                {
                                    del_Nav_Users_Insurances.Add(i);
                                }
                                else
                                {
                                    update_Nav_Users_Insurances.Add(i);
                                }
                            });
                        }

                        if (t.Nav_Healths != null)
                        {
                            var items = t.Nav_Healths;
                            t.Nav_Healths = null;
                            items.ForEach(i =>
                            {
                                if (i.IS_DELETED)
                                {
                                    del_Nav_Users_Healths.Add(i);
                                }
                                else
                                {
                                    update_Nav_Users_Healths.Add(i);
                                }
                            });
                        }

                        if (t.Nav_Signs != null)
                        {
                            var items = t.Nav_Signs;
                            t.Nav_Signs = null;
                            items.ForEach(i =>
                            {
                                if (i.IS_DELETED)
                                {
                                    del_Nav_Users_Signs.Add(i);
                                }
                                else
                                {
                                    update_Nav_Users_Signs.Add(i);
                                }
                            });
                        }

                        // The user is sorted after its children, so its three collections are
                        // already detached when it is added to either list.
                        if (t.IS_DELETED)
                        {
                            del_Nav_Users.Add(t);
                        }
                        else
                        {
                            update_Nav_Users.Add(t);
                        }
                    });
                }

                List<T_OG_RELATED_AGREEMENT_FILE> update_Nav_Agreements_Files = new List<T_OG_RELATED_AGREEMENT_FILE>();

                List<T_OG_RELATED_AGREEMENT_FILE> del_Nav_Agreements_Files = new List<T_OG_RELATED_AGREEMENT_FILE>();
                var list_Nav_Agreements = entity.Nav_Agreements;
                List<T_OG_RELATED_AGREEMENT> del_Nav_Agreements = new List<T_OG_RELATED_AGREEMENT>();
                List<T_OG_RELATED_AGREEMENT> update_Nav_Agreements = new List<T_OG_RELATED_AGREEMENT>();
                // A null Nav_Agreements skips this pass, but an empty list is cleared from the
                // entity just like a filled one.
                if (entity.Nav_Agreements != null)
                {
                    entity.Nav_Agreements = null;
                    list_Nav_Agreements.ForEach(t =>
                    {
                        // This check runs on deleted agreements too. For example, a null END_TIME,
                        // or an END_TIME one day earlier than TIME, throws here. Because this
                        // happens before UnifiedCommit, nothing in the graph has been written when
                        // the exception leaves the lambda.
                        if (t.END_TIME == null || t.END_TIME < t.TIME)
                        {
                            throw new Exception("合同结束时间不能为空，且不能早于合同开始时间");
                        }
                        if (t.Nav_Files != null)
                        {
                            var items = t.Nav_Files;
                            t.Nav_Files = null;
                            items.ForEach(i =>
                            {
                                if (i.IS_DELETED)
                                {
                                    del_Nav_Agreements_Files.Add(i);
                                }
                                else
                                {
                                    update_Nav_Agreements_Files.Add(i);
                                }
                            });
                        }

                        // The agreement's own flag decides its list, independent of how its files
                        // were sorted.
                        if (t.IS_DELETED)
                        {
                            del_Nav_Agreements.Add(t);
                        }
                        else
                        {
                            update_Nav_Agreements.Add(t);
                        }
                    });
                }

                
                List<T_OG_RELATED_QUALIFICATION_DETAIL> update_Nav_Qualifications_Details = new List<T_OG_RELATED_QUALIFICATION_DETAIL>();

                List<T_OG_RELATED_QUALIFICATION_DETAIL> del_Nav_Qualifications_Details = new List<T_OG_RELATED_QUALIFICATION_DETAIL>();

                List<T_OG_RELATED_QUALIFICATION_DETAIL_FILE> update_Nav_Qualifications_Details_Files = new List<T_OG_RELATED_QUALIFICATION_DETAIL_FILE>();

                List<T_OG_RELATED_QUALIFICATION_DETAIL_FILE> del_Nav_Qualifications_Details_Files = new List<T_OG_RELATED_QUALIFICATION_DETAIL_FILE>();
                var list_Nav_Qualifications = entity.Nav_Qualifications;
                List<T_OG_RELATED_QUALIFICATION> update_Nav_Qualifications = new List<T_OG_RELATED_QUALIFICATION>();

                List<T_OG_RELATED_QUALIFICATION> del_Nav_Qualifications = new List<T_OG_RELATED_QUALIFICATION>();
                // Qualifications nest two levels deep: each detail's files are sorted first, then
                // the detail, then the qualification. This gives three separate delete/update
                // pairs.
                if (entity.Nav_Qualifications != null)
                {
                    entity.Nav_Qualifications = null;
                    list_Nav_Qualifications.ForEach(t =>
                    {
                        // A qualification with no details still goes into one of the qualification
                        // lists below.
                        var items = t.Nav_Details;
                        if (items != null)
                        {
                            t.Nav_Details = null;
                            items.ForEach(i =>
                            {
                                var list = i.Nav_Files;
                                if (list != null)
                                {
                                    i.Nav_Files = null;
                                    list.ForEach(j =>
                                    {
                                        if (j.IS_DELETED)
                                        {
                                            del_Nav_Qualifications_Details_Files.Add(j);
                                        }
                                        else
                                        {
                                            update_Nav_Qualifications_Details_Files.Add(j);
                                        }
                                    });
                                }
                                // The detail's flag is read after its files are detached, so a
                                // deleted detail still leaves its non-deleted files in the update
                                // list.
                                if (i.IS_DELETED)
                                {
                                    del_Nav_Qualifications_Details.Add(i);
                                }
                                else
                                {
                                    update_Nav_Qualifications_Details.Add(i);
                                }
                            });
                        }
                        
                        if (t.IS_DELETED)
                        {
                            del_Nav_Qualifications.Add(t);
                        }
                        else
                        {
                            update_Nav_Qualifications.Add(t);
                        }
                    });
                }
                
                

                // The write order inside this delegate is deleted rows from the deepest level up,
                // then the root, then kept rows from the top level down. Every call is a NoCommit
                // variant.
                UnifiedCommit(() =>
                {
                    // Deleted rows go through the same batch save as kept rows, carrying
                    // IS_DELETED true. Qualification files come before their details, and details
                    // before their qualifications.
                    if (del_Nav_Qualifications_Details_Files.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Qualifications_Details_Files);
                    }
                    if (del_Nav_Qualifications_Details_Files.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Qualifications_Details_Files);
                    }
                    if (del_Nav_Qualifications_Details.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Qualifications_Details);
                    }

                    if (del_Nav_Qualifications.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Qualifications);
                    }

                    // Agreement files come before their agreements, matching the qualification
                    // order above.
                    if (del_Nav_Agreements_Files.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Agreements_Files);
                    }

                    if (del_Nav_Agreements.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Agreements);
                    }

                    // User children (insurances, healths, signs) are saved before the users
                    // themselves.
                    if (del_Nav_Users_Insurances.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Users_Insurances);
                    }

                    if (del_Nav_Users_Insurances.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Users_Insurances);
                    }

                    if (del_Nav_Users_Healths.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Users_Healths);
                    }

                    if (del_Nav_Users_Signs.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Users_Signs);
                    }

                    // Deleted users are the last deleted rows written, after every deleted child
                    // in the graph.
                    if (del_Nav_Users.Count > 0)
                    {
                        this.BantchSaveEntityNoCommit(del_Nav_Users);
                    }

                    // The root is updated after all deletions and before any kept child, with the
                    // collections handled above already cleared from it.
                    this.UpdateEntityNoCommit(entity);
                    // Kept rows run parent-first: users, then their insurance, health and sign
                    // rows.
                    if (update_Nav_Users != null)
                    {
                        this.BantchSaveEntityNoCommit(update_Nav_Users);
                        if (update_Nav_Users_Insurances.Count > 0)
                        {
                            this.BantchSaveEntityNoCommit(update_Nav_Users_Insurances);
                        }
                        if (update_Nav_Users_Healths.Count > 0)
                        {
                            this.BantchSaveEntityNoCommit(update_Nav_Users_Healths);
                        }
                        if (update_Nav_Users_Signs.Count > 0)
                        {
                            this.BantchSaveEntityNoCommit(update_Nav_Users_Signs);
                        }
                    }

                    // Kept agreements are saved before their files.
                    if (update_Nav_Agreements != null)
                    {
                        this.BantchSaveEntityNoCommit(update_Nav_Agreements);
                        if (update_Nav_Agreements_Files.Count > 0)
                        {
                            this.BantchSaveEntityNoCommit(update_Nav_Agreements_Files);
                        }
                    }
                    // Kept qualifications are saved first, then details, then detail files.
                    if (update_Nav_Qualifications != null)
                    {
                        this.BantchSaveEntityNoCommit(update_Nav_Qualifications);
                        if (update_Nav_Qualifications_Details.Count > 0)
                        {
                            this.BantchSaveEntityNoCommit(update_Nav_Qualifications_Details);
                            if (update_Nav_Qualifications_Details_Files != null)
                            {
                                this.BantchSaveEntityNoCommit(update_Nav_Qualifications_Details_Files);
                            }
                        }
                    }
                });


                // This is reached only when no agreement date check threw and UnifiedCommit
                // returned.
                return true;
            });
        }
        #endregion
    }
}
