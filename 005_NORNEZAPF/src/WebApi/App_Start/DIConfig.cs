/*
 * Builds the Autofac registrations for this web API. RegisterComponents first hands the builder to
 * the shared Utility.BaseServiceRegister, then adds the MES-side services and then the base
 * services defined below. Each registration maps one concrete service class to the interface that
 * controllers and other services request. Every registration here uses InstancePerLifetimeScope,
 * so each lifetime scope gets one shared instance of a given service. Call order matters when an
 * interface is registered more than once, because Autofac by default resolves the registration
 * made last.
 */
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.BaseData.Services.DomainServices;
using NORNEZA.BaseData.Services.Services.EX;
using NORNEZA.BaseData.Services.Sys;
using Autofac;

namespace NORNEZA.PF.WebApi.App_Start
{
    /// <summary>
    /// Static holder for an extension method on ContainerBuilder, so startup code can call
    /// builder.RegisterComponents() directly.
    /// </summary>
    public static class DIConfig
    {
        /// <summary>
        /// 注册组件
        /// </summary>
        /// <param name="builder"></param>
        public static void RegisterComponents(this ContainerBuilder builder)
        {
            // Runs first, so if it registers an interface that is also registered below, the later
            // registration here is the one Autofac resolves by default.
            Utility.BaseServiceRegister.RegisterComponents(builder);
            // RegisterMesService runs before RegisterBaseService, so for any interface registered
            // by both, the base-service registration would be the one resolved.
            RegisterMesService(builder);
            RegisterBaseService(builder);
        }

        /// <summary>
        /// 注册底层服务
        /// </summary>
        /// <param name="builder"></param>
        private static void RegisterBaseService(this ContainerBuilder builder)
        {
            // With InstancePerLifetimeScope, two components resolved in the same scope that both
            // depend on the code-rule services receive the same instances.
            builder.RegisterType<PFCodeRuleSerialService>().As<IPFCodeRuleSerialService>().InstancePerLifetimeScope();
            builder.RegisterType<PFCodeRuleService>().As<IPFCodeRuleService>().InstancePerLifetimeScope();
            builder.RegisterType<PFApproveCallBackMTService>().As<IPFApproveCallBackMTService>().InstancePerLifetimeScope();
            builder.RegisterType<PFApproveCallBackSEService>().As<IPFApproveCallBackSEService>().InstancePerLifetimeScope();
            // IPFApproveCallBackService is registered here and again further down. Under Autofac's
            // default, resolving the interface yields the last of these registrations, the fully
            // qualified DomainServices type.
            builder.RegisterType<PFApproveCallBackService>().As<IPFApproveCallBackService>().InstancePerLifetimeScope();
            builder.RegisterType<PFFormService>().As<IPFFormService>().InstancePerLifetimeScope();
            builder.RegisterType<PFLabelService>().As<IPFLabelService>().InstancePerLifetimeScope();
            builder.RegisterType<PFMenuService>().As<IPFMenuService>().InstancePerLifetimeScope();
            builder.RegisterType<PFAppMenuService>().As<IPFAppMenuService>().InstancePerLifetimeScope();
            builder.RegisterType<PFApproveCallBackService>().As<IPFApproveCallBackService>().InstancePerLifetimeScope();
            // The qualified names pin the Sys implementation and the root IServices interface
            // among the several imported namespaces.
            builder.RegisterType<BaseData.Services.Sys.FMOrganizationService>().As<BaseData.Domain.IServices.IFMOrganizationService>().InstancePerLifetimeScope();
            builder.RegisterType<EntityOperateService>().As<IEntityOperateService>().InstancePerLifetimeScope();
            // MesLogService is exposed only under IMesLog, so consumers must request IMesLog to
            // get it.
            builder.RegisterType<MesLogService>().As<IMesLog>().InstancePerLifetimeScope();
            builder.RegisterType<BaseData.Services.Services.Platform.PFLastVersionService>().As<BaseData.Domain.IServices.Platform.IPFLastVersionService>().InstancePerLifetimeScope();
            builder.RegisterType<BaseData.Services.Services.FM.FMNotificationTaskService>().As<BaseData.Domain.IServices.FM.IFMNotificationTaskService>().InstancePerLifetimeScope();
            builder.RegisterType<BaseData.Services.Services.FM.FMNoticeService>().As<BaseData.Domain.IServices.FM.IFMNoticeService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFApproveCallBackService>().As<NORNEZA.BaseData.Domain.IServices.IPFApproveCallBackService>().InstancePerLifetimeScope();
            // The BI home service and its interface come from the SC web API's controller
            // namespace, not from BaseData.
            builder.RegisterType<NORNEZA.SC.WebApi.Controllers.Api.BI.BIHomeService>().As<NORNEZA.SC.WebApi.Controllers.Api.BI.IBIHomeService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.BI.BIService>().As<NORNEZA.BaseData.Domain.IServices.BI.IBIService>().InstancePerLifetimeScope();
        }

        /// <summary>
        /// 注册Mes服务
        /// </summary>
        /// <param name="builder"></param>
        private static void RegisterMesService(this ContainerBuilder builder)
        {
            // FM-area services. NotificationService is exposed as IFMNotificatoinService, the
            // interface ExtendController resolves to push websocket messages.
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.PFSysLogService>().As<NORNEZA.BaseData.Domain.IServices.FM.IPFSysLogService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMUserService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMUserService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMRoleService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMRoleService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.NotificationService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMNotificatoinService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMImportService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMImportService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.PFFlowService>().As<NORNEZA.BaseData.Domain.IServices.FM.IPFFlowService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMFlowPermitService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMFlowPermitService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMDepartmentService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMDepartmentService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMAutoPrintRecordService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMAutoPrintRecordService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.ExtConnConfigService>().As<NORNEZA.BaseData.Domain.IServices.FM.IExtConnConfigService>().InstancePerLifetimeScope();
           
            // BS-area services. The operate-log interface lives in the root IServices namespace
            // rather than under BS.
            builder.RegisterType<NORNEZA.BaseData.Services.Services.BS.BSSafeCheckService>().As<NORNEZA.BaseData.Domain.IServices.BS.IBSSafeCheckService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.BSOperateLogService>().As<NORNEZA.BaseData.Domain.IServices.IBSOperateLogService>().InstancePerLifetimeScope();
            // OP 租户版本、租户角色
            builder.RegisterType<NORNEZA.BaseData.Services.API.SqlServiceContract>().As<NORNEZA.BaseData.Domain.IServices.API.ISqlServiceContract>().InstancePerLifetimeScope();
            // Each API service contract is mapped to its matching API interface.
            builder.RegisterType<NORNEZA.BaseData.Services.API.TenantVersionServiceContract>().As<NORNEZA.BaseData.Domain.IServices.API.ITenantVersionServiceContract>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.API.VersionMenuServiceContract>().As<NORNEZA.BaseData.Domain.IServices.API.IVersionMenuServiceContract>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.API.MenuServiceContract>().As<NORNEZA.BaseData.Domain.IServices.API.IMenuServiceContract>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.API.OrganizationServiceContract>().As<NORNEZA.BaseData.Domain.IServices.API.IOrganizationServiceContract>().InstancePerLifetimeScope();
            // The tenant auth interface is taken from BaseData.Services.IService.OP rather than
            // from the Domain interface namespaces used above.
            builder.RegisterType<NORNEZA.BaseData.Services.OP.TenantAuthService>().As<NORNEZA.BaseData.Services.IService.OP.ITenantAuthService>().InstancePerLifetimeScope();
        }

    }
}
