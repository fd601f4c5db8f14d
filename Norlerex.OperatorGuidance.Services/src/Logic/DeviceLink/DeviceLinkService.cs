/*
 * Starts one device link per IP address that AllIpAdresses returns for a buildable component,
 * after stopping any links it started before. For each address it asks the type loader for every
 * IDeviceLink implementation, takes the first whose ShouldStart returns true, records it in Links
 * and starts it with the serial number and address. Stop stops every recorded link and empties the
 * list, so each call to Start replaces the previous set.
 */
using Norlerex.Core.Base.Utilitites;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Logic.DeviceLink
{
    public class DeviceLinkService
    {
        private readonly ITypeLoader TypeLoader;
        private readonly AllIpAdresses AllIpAdresses;
        private readonly List<IDeviceLink> Links = new List<IDeviceLink>();

        public DeviceLinkService(ITypeLoader typeLoader, AllIpAdresses allIpAdresses)
        {
            TypeLoader = typeLoader;
            AllIpAdresses = allIpAdresses;
        }

        public void Start(Guid buildableCompomentId, string componentSerialNumber)
        {
            Stop();
            var ipAddresses = AllIpAdresses.GetAllIpAdresses(buildableCompomentId);

            foreach (var ipAddress in ipAddresses)
            {
                // The loader is queried again for every address rather than once before the loop.
                var deviceLinks = TypeLoader.LoadAndResolve<IDeviceLink>();



                IDeviceLink deviceLinkToUse = 
                    deviceLinks.FirstOrDefault(c=>c.ShouldStart());

                // Links already started for earlier addresses stay in Links when this throws, so
                // the next Stop still stops them.
                if (deviceLinkToUse == null) throw new Exception("Did not found a device for the connection type.");
                Links.Add(deviceLinkToUse);

                deviceLinkToUse.Start(componentSerialNumber, ipAddress);

            }
        }

        public void Stop()
        {
            foreach (var link in Links)
            {
                link.Stop();
            }
            Links.Clear();
        }
    }
}
