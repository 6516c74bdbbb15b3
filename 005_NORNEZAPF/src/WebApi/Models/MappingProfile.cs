/*
 * Declares the AutoMapper type maps for the app. Startup hands this profile to the static Mapper
 * once at startup, so any map added here applies app-wide.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using AutoMapper;
using ApiFlowMode = NORNEZA.BaseData.Domain.ApiModel.FlowMode;

namespace NORNEZA.PF.WebApi.Models
{
    /// <summary>
    /// 映射规则
    /// </summary>
    public class MappingProfile : Profile
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MappingProfile()
        {
            CreateMap<T_PF_CODE_RULE_SERIAL, T_PF_CODE_RULE_SERIAL_LOG>();

            //流程主表对象
            CreateMap<T_PF_FLOW_SCHEME, ApiFlowMode>();
          
        }
    }
}
