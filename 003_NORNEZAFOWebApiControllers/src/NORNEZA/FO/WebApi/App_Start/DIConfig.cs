/*
 * Sets up Autofac dependency injection by mapping each service implementation to the interface
 * that consumers resolve. RegisterComponents is an extension method on ContainerBuilder. It first
 * runs the shared registration from BaseServiceRegister, then the MES group, then the base-data
 * group. Every mapping in this file uses InstancePerLifetimeScope, so a lifetime scope creates at
 * most one instance of each service and hands that same instance to everything that depends on it
 * inside that scope. The builder must receive these registrations before the container is built.
 */
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.EX;
using Autofac;
using System.Web;
using NORNEZA.BaseData.Services.Services.Platform;
using NORNEZA.BaseData.Domain.IServices.Platform;

namespace NORNEZA.FO.WebApi.App_Start
{
    /// <summary>
    /// Autofac依赖注入
    /// </summary>
    public static class DIConfig
    {
        /// <summary>
        /// 自动注册所有服务
        /// </summary>
        /// <param name="builder"></param>
        public static void RegisterComponents(this ContainerBuilder builder)
        {
            // Shared registrations come first because Autofac makes the last registration of an
            // interface its default. Any interface registered again below replaces the shared
            // mapping when a single instance is resolved.
            NORNEZA.Utility.BaseServiceRegister.RegisterComponents(builder);
            // The two local groups register different interfaces, so swapping these two calls has
            // no effect. Registering one interface in both groups would make the base-data entry
            // win.
            RegisterMesService(builder);
            RegisterBaseService(builder);
        }

        /// <summary>
        /// 自动注册所有服务
        /// </summary>
        /// <param name="builder"></param>
        private static void RegisterBaseService(this ContainerBuilder builder)
        {
           
       
            
          

            // Each interface gets exactly one implementation here. A class that is not registered
            // cannot be injected, and resolving it throws when the component is requested.
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFCodeRuleSerialService>().As<NORNEZA.BaseData.Domain.IServices.IPFCodeRuleSerialService>().InstancePerLifetimeScope();
            // The three approve-callback services are separate registrations under separate
            // interfaces. Resolving IPFApproveCallBackService returns only the last of them, never
            // the MT or SE variant.
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFApproveCallBackMTService>().As<NORNEZA.BaseData.Domain.IServices.IPFApproveCallBackMTService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFApproveCallBackSEService>().As<NORNEZA.BaseData.Domain.IServices.IPFApproveCallBackSEService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFApproveCallBackService>().As<NORNEZA.BaseData.Domain.IServices.IPFApproveCallBackService>().InstancePerLifetimeScope();


            // Within one scope, a form service and a menu service that both depend on a shared
            // registered service receive the same instance of it. A new scope gives them fresh
            // instances.
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFCodeRuleService>().As<NORNEZA.BaseData.Domain.IServices.IPFCodeRuleService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFFormService>().As<NORNEZA.BaseData.Domain.IServices.IPFFormService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFLabelService>().As<NORNEZA.BaseData.Domain.IServices.IPFLabelService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFMenuService>().As<NORNEZA.BaseData.Domain.IServices.IPFMenuService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.PFAppMenuService>().As<NORNEZA.BaseData.Domain.IServices.IPFAppMenuService>().InstancePerLifetimeScope();
           
       
            // The implementation lives in the Sys namespace, but consumers depend on the interface
            // in Domain.IServices.
            builder.RegisterType<NORNEZA.BaseData.Services.Sys.FMOrganizationService>().As<NORNEZA.BaseData.Domain.IServices.IFMOrganizationService>().InstancePerLifetimeScope();
            
            // EntityOperateService is exposed only through IEntityOperateService. Asking for the
            // concrete class itself would fail, because As replaces the default self-registration.
            builder.RegisterType<NORNEZA.BaseData.Services.Services.EX.EntityOperateService>().As<NORNEZA.BaseData.Domain.IServices.EX.IEntityOperateService>().InstancePerLifetimeScope();

          
          
            // The IMesLog interface here comes from the services namespace, not the domain
            // interfaces, so consumers must reference that namespace to inject it.
            builder.RegisterType<NORNEZA.BaseData.Services.Sys.MesLogService>().As<NORNEZA.BaseData.Services.Sys.IMesLog>().InstancePerLifetimeScope();
            // The short type names resolve through the Platform using directives at the top of the
            // file.
            builder.RegisterType<PFLastVersionService>().As<IPFLastVersionService>().InstancePerLifetimeScope();
          
        }

        /// <summary>
        /// 自动注册所有服务
        /// </summary>
        /// <param name="builder"></param>
        private static void RegisterMesService(this ContainerBuilder builder)
        {



            #region 


            // The FM services below are mapped one-to-one to matching FM interfaces, all with
            // per-scope lifetime.
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.PFSysLogService>().As<NORNEZA.BaseData.Domain.IServices.FM.IPFSysLogService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMUserService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMUserService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMRoleService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMRoleService>().InstancePerLifetimeScope();
            // The interface name IFMNotificatoinService is written exactly as declared, and
            // consumers must inject it by that spelling.
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.NotificationService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMNotificatoinService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMImportService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMImportService>().InstancePerLifetimeScope();


            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.PFFlowService>().As<NORNEZA.BaseData.Domain.IServices.FM.IPFFlowService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMFlowPermitService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMFlowPermitService>().InstancePerLifetimeScope();

            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMDepartmentService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMDepartmentService>().InstancePerLifetimeScope();

            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMAutoPrintRecordService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMAutoPrintRecordService>().InstancePerLifetimeScope();
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.ExtConnConfigService>().As<NORNEZA.BaseData.Domain.IServices.FM.IExtConnConfigService>().InstancePerLifetimeScope();
          
            builder.RegisterType<NORNEZA.BaseData.Services.Services.FM.FMNotificationTaskService>().As<NORNEZA.BaseData.Domain.IServices.FM.IFMNotificationTaskService>().InstancePerLifetimeScope();



           
            // The BS safe-check service sits in this group alongside the FM services and follows
            // the same per-scope rule.
            builder.RegisterType<NORNEZA.BaseData.Services.Services.BS.BSSafeCheckService>().As<NORNEZA.BaseData.Domain.IServices.BS.IBSSafeCheckService>().InstancePerLifetimeScope();
        
            // The operate-log service comes from DomainServices even though it is registered in
            // this group.
            builder.RegisterType<NORNEZA.BaseData.Services.DomainServices.BSOperateLogService>().As<NORNEZA.BaseData.Domain.IServices.IBSOperateLogService>().InstancePerLifetimeScope();
           


            #endregion
        }
    }
}
