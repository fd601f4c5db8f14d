/*
 * Checks for a software update and returns the resulting UpdateState synchronously.
 */
using Norlerex.Smart.WebApi.OpcUa.Objects.SoftwareItemIdentification;

namespace Norlerex.Smart.WebApi.Infrastructure.Update;

public interface IUpdateCheckExecutor
{
    UpdateState CheckForUpdate();
}
