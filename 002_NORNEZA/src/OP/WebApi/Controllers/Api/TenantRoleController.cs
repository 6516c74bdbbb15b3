/*
 * Exposes a tenant-role API whose Update action answers true through SafeExecute, plus a
 * depth-first search for a menu node by GUID.
 */
using System;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
	/// <summary>
	/// 租户角色控制器。
	/// </summary>
	/// <exclude/>
	[Route("api/OP/TenantRole")]
	public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
	{
		#region [ Methods ]
		/// <summary>
		/// 更新前台数据源。
		/// </summary>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody] T_OP_TENANT tenant)
		{
			return SafeExecute(() =>
			{
				return true;
			});
		}

		public TreeNode<T_PF_MENU> selectNode(TreeNode<T_PF_MENU> treeNode, string checkKey)
		{
			// checkKey is parsed again at each visited node; a null or non-GUID string throws.
			if (treeNode.Node.ID == new Guid(checkKey))
			{
				return treeNode;
			}
			else
			{
				TreeNode<T_PF_MENU> tempNode = null;
				// Children are searched in order, depth first, so the first pre-order match wins.
				foreach (TreeNode<T_PF_MENU> noteChild in treeNode.Children)
				{
					tempNode = selectNode(noteChild, checkKey);
					if (tempNode != null)
					{
						return tempNode;
					}
				}
				// Reached only when no descendant matched, so this yields null, also for a leaf.
				return tempNode;
			}
		}
		#endregion
	}
}
