/*
 * Searches a menu tree depth-first for the node whose ID matches a GUID string, returning the
 * first match or null.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.OP.WebApi.Models;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities.OP;
using System.Transactions;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户版本接口
    /// </summary>
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {
        /// <summary>
        /// 模块树递归查询子节点
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="checkKey"></param>
        /// <returns></returns>
        public TreeNode<T_PF_MENU> selectNode(TreeNode<T_PF_MENU> treeNode, string checkKey)
        {
            // checkKey is parsed again at every level, so a non-GUID string throws here before any
            // comparison.
            if (treeNode.Node.ID == new Guid(checkKey))
            {
                return (treeNode);
            }
            else
            {
                TreeNode<T_PF_MENU> findResultItem = null;
                // Each child's subtree is searched fully before the next, so with duplicate IDs
                // the earliest in pre-order wins.
                foreach (TreeNode<T_PF_MENU> tempItem in treeNode.Children)
                {
                    findResultItem = this.selectNode(tempItem, checkKey);
                    if (findResultItem != null)
                    {
                        return (findResultItem);
                    }
                }
                // Reached only when no child matched or there are no children, so this returns
                // null.
                return (findResultItem);
            }
        }
    }
}
