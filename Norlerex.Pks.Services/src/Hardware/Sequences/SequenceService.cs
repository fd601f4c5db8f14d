/*
 * Wraps the sequence REST endpoints: reads go through the read-only gateway, while copy, save,
 * delete and image upload go through the read-write gateway. URIs come from the configuration
 * service, either fixed or built from a sequence id. Every method checks the gateway result and
 * throws a GatewayFailedException with the status code and failure content when the call did not
 * succeed; otherwise it returns the deserialized success content. Saving writes the returned id
 * back onto the passed sequence, so a new sequence carries its identifier after the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Sequences
{
    public class SequenceService : ISequenceService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public SequenceService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<List<Sequence>> GetAll()
        {
            var result = await ReadGateway.GetAsync<List<Sequence>, ErrorFailedDescription>(
                ConfigurationService.SequencesUri);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }

        public async Task<Sequence> Get(int sequenceId)
        {
            var result = await ReadGateway.GetAsync<Sequence, ErrorFailedDescription>(
                ConfigurationService.SequencesUriDetails(sequenceId));
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }

        /// <summary>
        /// Posts with no body to the copy URI of the source sequence; the response body is the id
        /// of the new copy.
        /// </summary>
        public async Task<int> CopyAndReturnNewId(int sequenceIdToCopy)
        {
            var result = await WriteGateway.PostAsync<int, ErrorFailedDescription>(
                ConfigurationService.SequencesUriCopy(sequenceIdToCopy), null);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }

        /// <summary>
        /// One POST covers both creating and updating; the returned success content is the id the
        /// sequence has afterwards.
        /// </summary>
        public async Task<int> UpdateOrCreateAndReturnsNewId(Sequence sequence)
        {
            var result = await WriteGateway.PostAsync<int, ErrorFailedDescription>(
                ConfigurationService.SequencesUri, sequence);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            // Set only after success, so on failure the passed sequence keeps its old identifier;
            // for example, a new sequence with a null identifier and a response of 42 ends up with
            // 42.
            sequence.SequenceIdentifier = result.SuccessContent;
            return result.SuccessContent;
        }

        public async Task Delete(int sequenceId)
        {
            // Deletion uses its own details-delete URI, not the details URI used by Get.
            var result = await WriteGateway.DeleteAsync<string, ErrorFailedDescription>(
                ConfigurationService.SequencesUriDetailsDelete(sequenceId));
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<WorldPosition> GetLastKnownPosition()
        {
            var result = await ReadGateway.GetAsync<WorldPosition, ErrorFailedDescription>(
                ConfigurationService.SequencesLastKnownPositionUri);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }

        /// <summary>
        /// Sends one image per call as a SequenceImageInsert, so several images need one call each
        /// with its own index.
        /// </summary>
        public async Task InsertImage(int createdOrUpdatedId, string currentImage, int index)
        {
            var requestModel = new SequenceImageInsert()
            {
                Image = currentImage,
                Index = index,
                SequenceId = createdOrUpdatedId
            };
            var url = ConfigurationService.SequencesUriForImageUpdate();
            var result = await WriteGateway.PostAsync<string, ErrorFailedDescription>(url, requestModel);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
