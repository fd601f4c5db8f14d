/*
 * Registers an AutoMapper map from the Open Protocol tightening message Mid0061 to the
 * tightening-result event arguments on a supplied profile; the map exists only after Map has been
 * called on that profile.
 */
using AutoMapper;

using Norlerex.Mvc.Core.Startup.AutoMapper;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol.EventData;

using OpenProtocolInterpreter.Tightening;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol.Mapper;

public class Mid0061Mapper : ICustomModelToModelMapper
{
    private readonly Profile MappingProfile;

    public Mid0061Mapper(Profile mappingProfile)
    {
        MappingProfile = mappingProfile;
    }

    public void Map()
    {
        MappingProfile.CreateMap<Mid0061, OpenProtocolTighteningResultReceivedEventArgs>();
    }
}
