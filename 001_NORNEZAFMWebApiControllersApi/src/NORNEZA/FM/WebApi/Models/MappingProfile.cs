/*
 * Registers one AutoMapper map from T_PF_CODE_RULE_SERIAL to T_PF_CODE_RULE_SERIAL_LOG.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using AutoMapper;

namespace NORNEZA.FM.WebApi.Models
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<T_PF_CODE_RULE_SERIAL, T_PF_CODE_RULE_SERIAL_LOG>();
        }
    }
}
