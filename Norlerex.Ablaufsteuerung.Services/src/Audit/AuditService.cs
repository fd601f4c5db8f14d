/*
 * Loads audit logs, each a sequence of change sets, from the device API, one settings area per
 * method. Every public loader reads its endpoint Uri from the configuration service and passes it
 * to a single private helper, which sends one GET through the readable gateway. A failed response
 * becomes a GatewayFailedException holding the status code and error body, so callers get either
 * the change sets or an exception. Apart from its two injected dependencies the class keeps no
 * state, so loaders may be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Audit.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Audit {
	public sealed class AuditService : IAuditService {
		IReadableApiGateway ReadableApiGateway{ get; }
		IConfigurationService ConfigurationService { get; }

		/// <summary>
		/// Both dependencies are kept unchanged for the object's lifetime; every loader goes
		/// through both of them.
		/// </summary>
		public AuditService ( IConfigurationService configurationService , IReadableApiGateway readableApiGateway ) {
			ConfigurationService = configurationService;
			ReadableApiGateway = readableApiGateway;
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadSecuritySettingsAudit ( ) {
			var url = ConfigurationService.AuditSecuritySettingsUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadDateTimeSettingsAudit ( ) {
			var url = ConfigurationService.AuditDateTimeSettingsUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadUserPasswordAudit ( ) {
			var url = ConfigurationService.AuditUserPasswordUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadUserSettingsAudit ( ) {
			var url = ConfigurationService.AuditUserSettingsUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadGeneralSettingsAudit ( ) {
			var url = ConfigurationService.AuditGeneralSettingsUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadDocumentationSettingsAudit ( ) {
			var url = ConfigurationService.AuditDocumentationSettingsUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadScrewdrivingSequencesAudit ( ) {
			var url = ConfigurationService.AuditScrewdrivingSequencesUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadScrewdrivingSequenceAudit ( int sequenceId ) {
			// Unlike the other loaders, this Uri is computed from sequenceId by a configuration
			// method on each call rather than read from a property.
			var url = ConfigurationService.AuditScrewdrivingSequenceUri ( sequenceId );

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadIndustry40Audit ( ) {
			var url = ConfigurationService.AuditIndustry40;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadFieldbusAudit ( ) {
			var url = ConfigurationService.AuditFieldbus;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadScannerSettingsAudit ( ) {
			var url = ConfigurationService.AuditScannerSettings;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadOffsetGearSettingsAudit ( ) {
			var url = ConfigurationService.AuditOffsetGearSettings;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadToolSettingsAudit ( ) {
			var url = ConfigurationService.AuditToolSettingsUri;

			return await GetAuditLog ( url );
			}

		/// <inheritdoc />
		public async Task<IEnumerable<AuditChangeSet>> LoadAnalogSensorSettingsAudit ( ) {
			var url = ConfigurationService.AuditAnalogSensorSettingsUri;

			return await GetAuditLog ( url );
			}

		/// <summary>
		/// Shared path for every loader: one request per call, with no retry or caching.
		/// </summary>
		async Task<IEnumerable<AuditChangeSet>> GetAuditLog ( Uri url ) {
			// The first type argument is the expected success payload; the second is the type
			// paired with the failure body that is handed on below.
			var result = await ReadableApiGateway.GetAsync<IEnumerable<AuditChangeSet> , ErrorFailedDescription> ( url );

			// Failure is raised rather than returned, so an error never reaches the caller looking
			// like an empty audit log.
			if( result.Succeeded == false ) throw new GatewayFailedException ( result.StatusCode , result.FailureContent );

			// Passed through as received; an empty log stays an empty sequence, and nothing is
			// filtered or sorted here.
			return result.SuccessContent;
			}
		}
	}
