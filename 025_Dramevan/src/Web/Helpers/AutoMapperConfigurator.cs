/*
 * Sets up one static AutoMapper configuration for the web layer: server settings map both ways, a
 * device template becomes a device, and device properties copy onto one another. Validation runs
 * right after setup, so startup fails on an incomplete map.
 */
using System.Web;
using Dramevan.Poco;
using AutoMapper;
using Dramevan.Web.ViewModel;
using System.Linq.Expressions;

namespace Dramevan.Web.Helpers
{
    public class AutoMapperConfigurator
    {
        public static void Configure()
        {
            Mapper.Initialize(cfg =>
            {
            cfg.CreateMap<ServerConfig, ServerSettings>();
            cfg.CreateMap<ServerSettings, ServerConfig>();

            // Key and state flags are ignored so a new device keeps its own values instead of the
            // template's.
            cfg.CreateMap<DeviceTemplate, Device>()
                .ForMember(dest => dest.Active, opts => opts.Ignore())
                .ForMember(dest => dest.Deleted, opts => opts.Ignore())
                .ForMember(dest => dest.Id, opts => opts.Ignore());

            cfg.CreateMap<DeviceProperty, DeviceProperty>()
                .ForMember(dest => dest.Id, opts => opts.Ignore())
                .ForMember(dest => dest.DeviceId, opts => opts.Ignore())
                .ForMember(dest => dest.DeviceTemplateId, opts => opts.Ignore());
            });

            Mapper.AssertConfigurationIsValid();
        }
    }
}
