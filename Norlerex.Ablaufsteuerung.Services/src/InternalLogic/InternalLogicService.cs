/*
 * Reads, creates, updates and deletes internal logic programs, templates and input/output texts on
 * a remote API, using endpoint URIs from the configuration service. Reads go through the readable
 * gateway, while POST and DELETE go through the read-write gateway. Each method awaits one gateway
 * call and returns its success content, or throws GatewayFailedException carrying the status code
 * and failure body. Programs and sequences arrive as JSON text inside a wrapper object, so
 * Json.NET parses them a second time. The write methods turn a 400 reply into
 * InternalLogicSequenceValidationException. The class keeps no state besides its three injected
 * dependencies, so its calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Exceptions;
using Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic
{
    public sealed class InternalLogicService : IInternalLogicService
    {
        /// <summary>
        /// Handles every POST and DELETE in this class, while every GET goes through
        /// ReadableApiGateway.
        /// </summary>
        private readonly IReadWriteApiGateway WriteApiGateway;

        private readonly IReadableApiGateway ReadableApiGateway;

        /// <summary>
        /// Supplies every endpoint URI; DeleteSequence asks it to build the URI for a given id.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        public InternalLogicService(IReadableApiGateway readableApiGateway, IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService)
        {
            WriteApiGateway = writeApiGateway;
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// The reply body is a Programs object whose single string property holds a JSON array, so
        /// a successful read is deserialized twice: once by the gateway into Programs, then here
        /// into the list.
        /// </summary>
        public async Task<List<InternalLogicProgram>> GetAllPrograms()
        {
            var result = await ReadableApiGateway.GetAsync<Programs, ErrorFailedDescription>(ConfigurationService.InternalLogicProgramsUri);

            if (result.Succeeded)
            {
                return JsonConvert.DeserializeObject<List<InternalLogicProgram>>(result.SuccessContent.InternalLogicPrograms);
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<SequenceValidation> GetSequenceValidation()
        {
            var result = await ReadableApiGateway.GetAsync<SequenceValidation, ErrorFailedDescription>(ConfigurationService.InternalLogicSequenceValidationUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<List<AvailableTemplate>> GetAvailableTemplates()
        {
            var result = await ReadableApiGateway.GetAsync<List<AvailableTemplate>, ErrorFailedDescription>(ConfigurationService.InternalLogicAvailableTemplatesUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<List<InternalLogicCurrentProgramReduced>> GetAllSequences()
        {
            var result = await ReadableApiGateway.GetAsync<List<InternalLogicCurrentProgramReduced>, ErrorFailedDescription>(ConfigurationService.InternalLogicCurrentProgramsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// The URI is the current-programs URI, a slash and the id, appended as given. The reply is
        /// a Sequence whose string field holds the program JSON, which is parsed into the full
        /// program with steps and children.
        /// </summary>
        public async Task<InternalLogicCurrentProgram> Get(string programId)
        {
            var result = await ReadableApiGateway.GetAsync<Sequence, ErrorFailedDescription>(new Uri(ConfigurationService.InternalLogicCurrentProgramsUri + "/" + programId));

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return JsonConvert.DeserializeObject<InternalLogicCurrentProgram>(result.SuccessContent.InternalLogicSequence);
        }

        /// <summary>
        /// Works the same way as Get, with a "template" segment before the id, and returns the
        /// template as a full program object.
        /// </summary>
        public async Task<InternalLogicCurrentProgram> GetTemplate(string templateId)
        {
            var result = await ReadableApiGateway.GetAsync<Sequence, ErrorFailedDescription>(new Uri(ConfigurationService.InternalLogicCurrentProgramsUri + "/template/" + templateId));

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return JsonConvert.DeserializeObject<InternalLogicCurrentProgram>(result.SuccessContent.InternalLogicSequence);
        }

        public async Task<InternalLogicInputsOutputs> GetAllInputsOutputs()
        {
            var result = await ReadableApiGateway.GetAsync<InternalLogicInputsOutputs, ErrorFailedDescription>(ConfigurationService.InternalLogicInputsOutputsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the whole input/output set and returns the set echoed in a successful reply. The
        /// failure body is typed as a program, which is what a 400 hands to the validation
        /// exception.
        /// </summary>
        public async Task<InternalLogicInputsOutputs> UpdateInputsOutputs(InternalLogicInputsOutputs inputsOutputs)
        {
            var result = await WriteApiGateway.PostAsync<InternalLogicInputsOutputs, InternalLogicCurrentProgram>(ConfigurationService.InternalLogicInputsOutputsUri, inputsOutputs);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new InternalLogicSequenceValidationException(result.FailureContent);
            }

            // Any failure other than 400 gets a fixed description instead of the reply's own body.
            throw new GatewayFailedException(result.StatusCode, new ErrorFailedDescription("Programm Error or device locked by fieldbus"));
        }

        /// <summary>
        /// Serializes the program to JSON, wraps it in a Sequence and posts it. A successful reply
        /// is unwrapped the same way, and the program it returns is handed back to the caller.
        /// </summary>
        public async Task<InternalLogicCurrentProgram> CreateOrUpdate(InternalLogicCurrentProgram program)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            // Writes enum members by name instead of number; reading them back needs no converter,
            // because Json.NET accepts enum names by default.
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());

            var sequence = new Sequence { InternalLogicSequence = JsonConvert.SerializeObject(program, jsonSerializerSettings) };
            var result = await WriteApiGateway.PostAsync<Sequence, Sequence>(ConfigurationService.InternalLogicCurrentProgramsUri, sequence);

            if (result.Succeeded)
            {
                return JsonConvert.DeserializeObject<InternalLogicCurrentProgram>(result.SuccessContent.InternalLogicSequence);
            }

            if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                // On 400 the failure body is also a Sequence, and the program inside it is parsed
                // and carried by the exception so the caller can inspect it.
                var returnedProgram = JsonConvert.DeserializeObject<InternalLogicCurrentProgram>(result.FailureContent.InternalLogicSequence);
                throw new InternalLogicSequenceValidationException(returnedProgram);
            }

            throw new GatewayFailedException(result.StatusCode, new ErrorFailedDescription("Programm Error or device locked by fieldbus"));
        }

        /// <summary>
        /// A successful reply's content is ignored; only a failed one matters and is thrown as
        /// GatewayFailedException.
        /// </summary>
        public async Task DeleteSequence(string sequenceId)
        {
            var uri = ConfigurationService.InternalLogicSequenceDeleteUri(sequenceId);

            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(uri);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Sends DELETE to the same collection URI used for listing and posting programs, so it
        /// addresses all current programs at once.
        /// </summary>
        public async Task DeleteAllInternalLogic()
        {
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService.InternalLogicCurrentProgramsUri);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
