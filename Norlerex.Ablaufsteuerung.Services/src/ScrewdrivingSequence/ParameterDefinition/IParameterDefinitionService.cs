/*
 * Declares one asynchronous lookup of the parameter definitions for a step type, with units given
 * as a string. Its path and signature match GetAllParametersForStepType on
 * IScrewdrivingSequencesService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.ParameterDefinition
{
    public interface IParameterDefinitionService
    {
        [ApiPath("/screwdrivingsequences/parameterdefinitions/{steptype}")]
        [ApiMethod(ApiMethod.Get)]
        Task<List<ScrewdrivingSequenceParameterDefinition>> GetAllParametersForStepType(StepType viewModelStepType,
            string units);

    }
}
