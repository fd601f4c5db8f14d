/*
 * Wraps the screwdriving sequence endpoints of the server: listing, reading, creating or updating
 * and deleting programs, reading the step types the device offers, and handing out sequence
 * numbers. Each method sends one request through the readable or the read-write gateway to a URI
 * taken from the configuration service, and turns an unsuccessful result into an exception.
 * GetAvailableModules combines GetAvailableSteps with the step models loaded by the modules
 * provider. It keeps the outcome in a static cache guarded by a static semaphore, so all instances
 * share one load.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using Exceptions;
    using Infrastructure.DataAccess.Gateway;
    using Infrastructure.Configuration;
    using Model;
    using Model.Enums;
    using Infrastructure.Exceptions;

    public sealed class ScrewdrivingSequencesService : IScrewdrivingSequencesService
    {
        /// <summary>
        /// Static and with a count of one, so at most one GetAvailableModules load runs at a time
        /// across every instance of the service.
        /// </summary>
        private static readonly SemaphoreSlim SyncRoot = new SemaphoreSlim(1);

        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IReadWriteApiGateway WriteApiGateway;
        private readonly IConfigurationService ConfigurationService;
        private readonly IAvailableModulesProvider AvailableModulesProvider;

        /// <summary>
        /// Static cache of the filtered modules; it stays null until a load completes, and a load
        /// that throws leaves it null, so the next call tries again.
        /// </summary>
        private static IEnumerable<IProgramStep> AvailableModules = null;

        public ScrewdrivingSequencesService(IReadableApiGateway readableGateway, IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService, IAvailableModulesProvider availableModulesProvider)
        {
            this.ReadableApiGateway = readableGateway;
            this.WriteApiGateway = writeApiGateway;
            this.ConfigurationService = configurationService;
            this.AvailableModulesProvider = availableModulesProvider;
        }

        #region IScrewdrivingSequencesService

        /// <summary>
        /// Reads the program list from the collection URI, with each entry in its reduced form.
        /// </summary>
        public async Task<List<ScrewdrivingSequenceReduced>> GetAllPrograms()
        {
            var result = await this.ReadableApiGateway.GetAsync<List<ScrewdrivingSequenceReduced>, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequencesUri);
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task DeleteAllPrograms()
        {
            // Deletes at the collection URI itself, so the request covers all programs rather than
            // a single id.
            var result = await this.WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequencesUri);
            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        public async Task<ScrewdrivingSequenceModel> GetProgram(int programId)
        {
            // The URI is the collection URI with the id appended; for example, id 5 gives
            // "{ScrewdrivingSequencesUri}/5". The id is not checked before sending.
            var result = await this.ReadableApiGateway.GetAsync<ScrewdrivingSequenceModel, ErrorFailedDescription>(new Uri($"{this.ConfigurationService.ScrewdrivingSequencesUri}/{programId}"));
            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return result.SuccessContent;
        }

        public async Task<IEnumerable<ScrewdrivingStep>> GetAvailableSteps()
        {
            var result = await this.ReadableApiGateway.GetAsync<IEnumerable<ScrewdrivingStep>, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequencesAvailableStepsUri);
            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return result.SuccessContent;
        }

        /// <summary>
        /// Creation and update share one POST to the collection URI, and the method returns the
        /// model the server sends back.
        /// </summary>
        public async Task<ScrewdrivingSequenceModel> CreateOrUpdate(ScrewdrivingSequenceModel sequence)
        {
            var result = await this.WriteApiGateway.PostAsync<ScrewdrivingSequenceModel, ScrewdrivingSequenceModel>(this.ConfigurationService.ScrewdrivingSequencesUri, sequence);
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            // A 400 is treated as a validation failure and passes the server's content on; any
            // other failure gets a fixed description, and the server's content is dropped.
            if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new ScrewdrivingSequenceValidationException(result.FailureContent);
            }

            throw new GatewayFailedException(result.StatusCode, new ErrorFailedDescription("Programm Error or device locked by fieldbus"));
        }

        public async Task<ScrewdrivingSequenceModel> CreateOrUpdateJsonString(string sequence)
        {
            // Same handling as CreateOrUpdate, but the body is a JSON string passed through as
            // given instead of a serialised model.
            var result = await this.WriteApiGateway.PostJsonStringAsync<ScrewdrivingSequenceModel, ScrewdrivingSequenceModel>(this.ConfigurationService.ScrewdrivingSequencesUri, sequence);
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new ScrewdrivingSequenceValidationException(result.FailureContent);
            }

            throw new GatewayFailedException(result.StatusCode, new ErrorFailedDescription("Programm Error or device locked by fieldbus"));
        }

        public async Task<IEnumerable<IProgramStep>> GetAvailableModules()
        {
            if (AvailableModules == null)
            {
                // WaitAsync, not a blocking Wait, so the calling thread is not held while the
                // running load keeps the semaphore.
                await SyncRoot.WaitAsync();
                try
                {
                    // The second check is on AvailableModules: it is set last, so a waiter that
                    // gets in after a finished load skips the server and assembly calls.
                    if (AvailableModules == null)
                    {
                        // Step types are fetched first, then the step models are loaded. For
                        // example, if the server lists FastenAngle and DisplayValues and the
                        // assembly yields ClampForceDetection, FastenAngle and DisplayValues
                        // models, the cache keeps the FastenAngle and DisplayValues ones.
                        var availableStepTypes = await this.GetAvailableSteps();
                        var modules = await AvailableModulesProvider.LoadAvailableModulesFromAssembly();
                        // Where is lazy: the cache holds the query, so the filter over modules and
                        // availableStepTypes runs again each time a caller enumerates the result.
                        AvailableModules = modules.Where(x => availableStepTypes.Any(y => y.ScrewdrivingStepType == x.StepType));
                    }
                }
                finally
                {
                    SyncRoot.Release();
                }
            }
            // Calls after the first successful load get the cached sequence with no server call.
            return AvailableModules;
        }

        public async Task<List<int>> LoadUnusedSequenceNumbers()
        {
            var result = await this.ReadableApiGateway.GetAsync<List<int>, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequencesUnusedSequenceNumbersUri);
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<int> GenerateNextUnusedSequenceNumbers()
        {
            // Posts with a null body; the number comes back in the success content.
            var result = await this.WriteApiGateway.PostAsync<int, object>(this.ConfigurationService.ScrewdrivingSequencesGenerateNextSequenceNumberUri, null);
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }
            // A 400 here is read as the sequence limit being reached and raises
            // SequenceNumberExceededException; other failures get a fixed description.
            if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new SequenceNumberExceededException("Maximum number of sequences are reached.");
            }

            throw new GatewayFailedException(result.StatusCode, new ErrorFailedDescription("Programm Error"));
        }

        public async Task DeleteProgram(int programId)
        {
            // Unlike GetProgram, this method gets the delete URI from the configuration service as
            // a function of the id.
            var result = await this.WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequenceDeleteUri(programId));
            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
        #endregion

        /// <summary>
        /// Sends the same request, with the same success and failure handling, as
        /// ParameterDefinitionService.GetAllParametersForStepType.
        /// </summary>
        public async Task<List<ScrewdrivingSequenceParameterDefinition>> GetAllParametersForStepType(StepType viewModelStepType, string units)
        {
            var result = await this.ReadableApiGateway.GetAsync<List<ScrewdrivingSequenceParameterDefinition>, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequencesParameterDefinitionsForStepTypeUri(viewModelStepType, units));
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        }
    }
}
