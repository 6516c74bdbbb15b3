/*
 * Registers one AutoMapper conversion, from the T_PF_CODE_RULE_SERIAL entity to the
 * T_PF_CODE_RULE_SERIAL_LOG entity.
 */
using NORNEZA.BaseData.Domain.Entities;
using AutoMapper;

namespace NORNEZA.BD.WebApi.Models
{
    /// <summary>
    /// 指定AutoMapping持久化对象和返回值实体类的转换关系
    /// </summary>
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            // No member options are given, so AutoMapper pairs properties by matching names.
            CreateMap<NORNEZA.BaseData.Domain.Entities.T_PF_CODE_RULE_SERIAL, NORNEZA.BaseData.Domain.Entities.T_PF_CODE_RULE_SERIAL_LOG>();
        }
    } 
}
