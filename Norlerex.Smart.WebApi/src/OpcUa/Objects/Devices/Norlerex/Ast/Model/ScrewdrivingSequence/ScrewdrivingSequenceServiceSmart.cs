/*
 * Creates, reads and deletes screwdriving sequences (programs) on the device through the read and
 * write API gateways. Callers name a program by its sequence number, while the device's
 * single-program endpoints expect the program's Id. DeleteProgram and GetProgram therefore first
 * fetch the whole reduced program list and look up the Id by SequenceNumber, then call the
 * Id-based URI. A failed gateway call, or a sequence number that matches no program, throws
 * GatewayFailedException. GetProgram returns the program as JSON text, written with the injected
 * serializer settings.
 */
using System.Net;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Exceptions;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Newtonsoft.Json;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ScrewdrivingSequence
{
    public sealed class ScrewdrivingSequenceServiceSmart
    {
        private readonly IReadWriteApiGateway WriteApiGateway;
        private readonly IConfigurationService ConfigurationService;
        private readonly IReadableApiGateway ReadGateway;
        private readonly JsonSerializerSettings SerializerSettings;

        public ScrewdrivingSequenceServiceSmart(IReadableApiGateway readGateway, IReadWriteApiGateway writeApiGateway,
            IConfigurationService configurationService, JsonSerializerSettings serializerSettings)
        {
            ReadGateway = readGateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
            SerializerSettings = serializerSettings;
        }
        
        public async Task CreateOrUpdate(string sequenceJson)
        {
            // Every backslash is removed from the JSON text before it is posted, wherever it
            // occurs in the string.
            var result = await WriteApiGateway.PostJsonStringAsync<object, ErrorFailedDescription>(
                ConfigurationService.ScrewdrivingSequencesUri, sequenceJson.Replace("\\", string.Empty, StringComparison.InvariantCultureIgnoreCase));
            
            if (result.Succeeded) { return; }
            // A 400 answer is reported as a validation error with the device's own description.
            // Any other failure throws a GatewayFailedException with a fixed message, and the
            // device's failure content is not passed on.
            if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new ScrewdrivingSequenceValidationException(result.FailureContent.Description);
            }

            throw new GatewayFailedException(result.StatusCode,
                new ErrorFailedDescription("Programm Error or device locked by fieldbus"));
        }

        public async Task DeleteAllPrograms()
        {
            // Sends one DELETE to the collection URI, which covers all sequences at once, so no
            // program list is fetched first.
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService.ScrewdrivingSequencesUri);
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
        
        public async Task DeleteProgram(int programNumber)
        {
            // The sequence number given by the caller is not the device Id. It is turned into the
            // Id with a full list request, so each call makes two requests to the device.
            var concreteProgram = await GetProgramWithCorrespondingProgramNumber(programNumber);
            if (concreteProgram is null) throw new GatewayFailedException($"Program with {nameof(programNumber)} '{programNumber}' does not exist.");
            
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService.ScrewdrivingSequenceDeleteUri(concreteProgram.Id));
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
        
        public async Task<string> GetProgram(int programNumber)
        {
            var concreteProgram = await GetProgramWithCorrespondingProgramNumber(programNumber);
            if (concreteProgram is null) throw new GatewayFailedException($"Program with {nameof(programNumber)} '{programNumber}' does not exist.");
            
            // The single-program URI is built by appending "/" and the Id to the collection URI.
            // DeleteProgram instead gets its URI from ScrewdrivingSequenceDeleteUri.
            var result = await ReadGateway.GetAsync<ScrewdrivingSequenceModel, ErrorFailedDescription>(
                new Uri(ConfigurationService.ScrewdrivingSequencesUri + "/" + concreteProgram.Id,
                    UriKind.RelativeOrAbsolute));
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            
            return JsonConvert.SerializeObject(result.SuccessContent, SerializerSettings);

        }

        /// <summary>
        /// Loads the full reduced list on every call and nothing is cached. If several entries
        /// share the number, the first one in list order wins. When none matches, the method
        /// returns null and the callers turn that into an exception.
        /// </summary>
        private async Task<ScrewdrivingSequenceReduced?> GetProgramWithCorrespondingProgramNumber(int programNumber)
        {
            var allProgramsResult = await ReadGateway.GetAsync<List<ScrewdrivingSequenceReduced>, ErrorFailedDescription>(
                ConfigurationService.ScrewdrivingSequencesUri);
            if (!allProgramsResult.Succeeded) throw new GatewayFailedException(allProgramsResult.StatusCode, allProgramsResult.FailureContent);
            
            var allPrograms = allProgramsResult.SuccessContent;
            
            return allPrograms.FirstOrDefault(x => x.SequenceNumber == programNumber);
        }
    }
}
