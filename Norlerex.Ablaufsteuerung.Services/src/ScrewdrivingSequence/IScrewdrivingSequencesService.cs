/*
 * Declares the asynchronous operations on screwdriving sequences: listing them in reduced form,
 * reading, deleting, creating or updating, handling sequence numbers, and listing the available
 * steps and their parameter definitions. The interface path is the base. Members with their own
 * ApiPath spell out the full path from that base, and some of those paths contain a placeholder in
 * braces. CreateOrUpdateJsonString and GetAvailableModules carry no API attributes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence
{
    [ApiPath("/screwdrivingsequences")]
    public interface IScrewdrivingSequencesService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<List<ScrewdrivingSequenceReduced>> GetAllPrograms();

        [ApiMethod(ApiMethod.Delete)]
        Task DeleteAllPrograms();

        [ApiPath("/screwdrivingsequences/{sequenceid}")]
        [ApiMethod(ApiMethod.Get)]
        Task<ScrewdrivingSequenceModel> GetProgram(int programId);

        [ApiPath("/screwdrivingsequences/{sequenceid}")]
        [ApiMethod(ApiMethod.Delete)]
        Task DeleteProgram(int programId);

        [ApiMethod(ApiMethod.Post)]
        Task<ScrewdrivingSequenceModel> CreateOrUpdate(ScrewdrivingSequenceModel sequence);

        /// <summary>
        /// Takes the sequence as a raw string instead of a model and returns the same model type as
        /// CreateOrUpdate.
        /// </summary>
        Task<ScrewdrivingSequenceModel> CreateOrUpdateJsonString(string sequence);

        Task<IEnumerable<IProgramStep>> GetAvailableModules();

        [ApiPath("/screwdrivingsequences/unusedSequenceNumbers")]
        [ApiMethod(ApiMethod.Get)]
        Task<List<int>> LoadUnusedSequenceNumbers();

        /// <summary>
        /// Tagged Post rather than Get, and it returns a single int, unlike
        /// LoadUnusedSequenceNumbers, which returns a list.
        /// </summary>
        [ApiPath("/screwdrivingsequences/generateNextSequenceNumber")]
        [ApiMethod(ApiMethod.Post)]
        Task<int> GenerateNextUnusedSequenceNumbers();

        [ApiPath("/screwdrivingsequences/availableStepTypes")]
        [ApiMethod(ApiMethod.Get)]
        Task<IEnumerable<ScrewdrivingStep>> GetAvailableSteps();

        /// <summary>
        /// Has the same signature and path as
        /// IParameterDefinitionService.GetAllParametersForStepType; units arrives as a plain
        /// string.
        /// </summary>
        [ApiPath("/screwdrivingsequences/parameterdefinitions/{steptype}")]
        [ApiMethod(ApiMethod.Get)]
        Task<List<ScrewdrivingSequenceParameterDefinition>> GetAllParametersForStepType(
            Model.Enums.StepType viewModelStepType, string units);
    }
}
