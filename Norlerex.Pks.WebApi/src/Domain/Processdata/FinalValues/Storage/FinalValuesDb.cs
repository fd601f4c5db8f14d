/*
 * Subclasses FinalValue without adding members, giving the final value storage its row type.
 */
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model;

namespace Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage
{
    public class FinalValuesDb : FinalValue
    {
    }
}
