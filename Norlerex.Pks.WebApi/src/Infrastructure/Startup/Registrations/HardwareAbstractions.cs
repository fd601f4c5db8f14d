/*
 * Registers the device's hardware-facing services with the dependency-injection container and
 * picks real or simulated implementations by operating system. On Windows, the GPIO controller,
 * position detection and the two Ast event subscriptions get virtual or simulated types. On any
 * other platform they get the hardware ones. Register chooses the GPIO and position-detection
 * types itself, then calls EventSubscriptions and HardwarePins for the rest, and finally adds a
 * few scoped helpers and monitors. Most pin and event types are singletons, so one instance per
 * container is shared by every consumer.
 */
using System;
using System.Runtime.InteropServices;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Api;
using Norlerex.Pks.WebApi.Domain.Internal.HardwareMonitor.Logic;
using Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Logic;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Start;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StartTightening;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Removed;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StopTightening;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitForInsert;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitRemove;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsPressed;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsRemoved;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.TemperatureMeasurement;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox.Events;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class HardwareAbstractions : IServiceRegistration
    {
        /// <summary>
        /// The value 999 is the highest StepNumber among the registrations shown here, which
        /// otherwise use 390 and 400.
        /// </summary>
        public int StepNumber => 999;

        public void Register(IServiceCollection services)
        {
            // This check is negated: non-Windows hosts get the physical GPIO controller and
            // position detection, and Windows hosts get the virtual and simulated ones.
            // EventSubscriptions repeats the same Windows test, so both places must change
            // together when a platform case is added or moved.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                services.AddSingleton<IGpioController, HardwareGpioController>();
                services.AddSingleton<IPositionDetection, PositionDetection>();
            }
            else
            {
                services.AddSingleton<IGpioController, VirtualGpioController>();
                services.AddSingleton<IPositionDetection, PositionDetectionSimulatedHardware>();
            }

            EventSubscriptions(services);

            HardwarePins(services);

            // Scoped registrations give one instance per DI scope. Resolving them from the root
            // provider throws when scope validation is on, so consumers must reach them inside a
            // scope.
            services.AddScoped<EnableAnalogInputs>();
            services.AddScoped<ApplyDiagnosticSetting>();

            services.AddScoped<HardwareMonitorCollection>();
            services.AddScoped<InternalHardwareMonitorCollection>();

            // The PLC and Ast monitors are registered only as concrete types, so they are resolved
            // by class and not through an interface.
            services.AddScoped<PlcHardwareMonitor>();
            services.AddScoped<AstHardwareMonitor>();
        }

        /// <summary>
        /// Binds each event-subscription interface to a single implementation as a singleton, so
        /// every consumer sees the same subscription object. If the same interface is registered
        /// again later, a single resolve returns the last registration added.
        /// </summary>
        private static void EventSubscriptions(IServiceCollection services)
        {
            services.AddSingleton<IPartUnLockRequestedByPinService, PartUnLockRequestedByPinService>();

            services.AddSingleton<IPartPresentSensorEventPartRemove, PartPresentSensorEventPartRemove>();
            services.AddSingleton<IPartPresentSensorEventPartInserted, PartPresentSensorEventPartInserted>();

            services.AddSingleton<IPartUnlockingRequestedByPinIsPressedEvent, PartUnlockingRequestedByPinIsIsPressedEvent>();
            services.AddSingleton<IPartUnlockingRequestedByPinIsRemovedEvent, PartUnlockingRequestedByPinIsRemovedEvent>();

            services.AddSingleton<IPlcFinishedProgramSelectionEventSubscription, PlcFinishedProgramSelectionEventSubscription>();

            services.AddSingleton<IExternalPlcStartTighteningEventSubscription, ExternalPlcStartTighteningEventSubscription>();
            services.AddSingleton<IExternalPlcStopTighteningEventSubscription, ExternalPlcStopTighteningEventSubscription>();

            services.AddSingleton<IPlcRemovedProgramSelectionEventSubscription, PlcStartProgramSelectionEventSubscription>();

            services.AddSingleton<IWaitForToolPickup, WaitForToolPickup>();

            // OperatingSystem.IsWindows answers the same question as the RuntimeInformation check
            // in Register. Windows gets the simulated Ast finished and start-tightening
            // subscriptions, and every other platform gets the hardware-driven ones.
            if (System.OperatingSystem.IsWindows())
            {
                services.AddSingleton<IAstFinishedEventSubscription, SimulatedAstFinishedEventSubscription>();
                services.AddSingleton<IAstStartTighteningEventSubscription, SimulatedAstStartTighteningEventSubscription>();
            }
            else
            {
                services.AddSingleton<IAstFinishedEventSubscription, AstFinishedEventSubscription>();
                services.AddSingleton<IAstStartTighteningEventSubscription, AstStartTighteningEventSubscription>();
            }
        }

        /// <summary>
        /// Registers the pin-level services as singletons, from Ast control and the device LEDs to
        /// the PLC input and output and the part-present sensor. Each is created once on first
        /// resolve and then shared for the container's lifetime.
        /// </summary>
        private static void HardwarePins(IServiceCollection services)
        {
            services.AddSingleton<IAstControl, AstControl>();
            services.AddSingleton<ILedsOnDevice, LedsOnDevice>();

            services.AddSingleton<IAnalogInputs, AnalogInputs>();

            services.AddSingleton<ITemperatureCompensation, TemperatureCompensation>();

            services.AddSingleton<IPartLockService, PartLockService>();

            services.AddSingleton<IToolboxService, ToolboxService>();

            services.AddSingleton<IExternalPlcOutput, ExternalPlcOutput>();

            services.AddSingleton<IExternalPlcInput, ExternalPlcInput>();

            services.AddSingleton<IPartPresentSensorService, PartPresentSensorService>();
        }
    }
}
