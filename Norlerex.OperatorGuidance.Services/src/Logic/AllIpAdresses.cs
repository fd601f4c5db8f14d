using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic
{
    /// <summary>
    /// The controllers a component's pages talk to: each address named by one of its page
    /// commands, once, or the configured address when no page names one.
    /// </summary>
    public class AllIpAdresses
    {
        private readonly DataSets DataSets;
        private readonly IUserConfiguration UserConfiguration;

        public AllIpAdresses(DataSets dataSets, IUserConfiguration userConfiguration)
        {
            DataSets = dataSets;
            UserConfiguration = userConfiguration;
        }

        public List<string> GetAllIpAdresses(Guid buildableComponentId)
        {
            var component = DataSets.AllComponents.FirstOrDefault(c => c.BuildableComponentsId == buildableComponentId);
            var addresses = component?.PageCommands
                .Select(c => c.IpAdressToUse)
                .Where(c => !string.IsNullOrWhiteSpace(c))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList() ?? new List<string>();

            if (addresses.Count == 0 && !string.IsNullOrWhiteSpace(UserConfiguration.IpAdress))
            {
                addresses.Add(UserConfiguration.IpAdress);
            }

            return addresses;
        }
    }
}
