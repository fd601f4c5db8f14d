/*
 * Loads and saves the single procedure security row. The first read queries the database and keeps
 * the result in a static field shared by every instance, and later reads return that same object.
 * Saving clears certificate fields the selected modes do not use and updates the row by its key.
 * It then replaces the cached object and publishes a ProcedureSecurityChangedEvent so listeners
 * see the new settings.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Events;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Services;

public sealed class ProcedureSecurityServiceDb : IProcedureSecurityServiceDb
{
    private readonly IEventPublisher EventPublisher;
    private readonly IDataAccess DataAccess;

    /// <summary>
    /// Because this field is static, the cache outlives any one service instance, and callers
    /// receive and may change this very object.
    /// </summary>
    private static ProcedureSecurityDb? InDatabaseItem;

    public ProcedureSecurityServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
    {
        EventPublisher = eventPublisher;
        DataAccess = dataAccess;
    }

    public ProcedureSecurityDb GetProcedureSecurity()
    {
        // A null result is not cached, so if the table is empty the next call queries again.
        if (InDatabaseItem is not null) return InDatabaseItem;

        const string query = $"SELECT * FROM {nameof(ProcedureSecurityDb)} LIMIT 1";
        InDatabaseItem = DataAccess.FirstOrDefaultFromObject<ProcedureSecurityDb>(query);

        return InDatabaseItem;
    }

    public void SaveProcedureSecurity(ProcedureSecurityDb procedureSecurityDb)
    {
        var securityMode = procedureSecurityDb.General.SecurityMode;
        var authenticationMode = procedureSecurityDb.Authentication.AuthenticationMode;
        // itemToSave is the same reference as the argument, so clearing fields below also changes
        // the caller's object.
        var itemToSave = procedureSecurityDb;

        // For example, with SecurityMode None a leftover server certificate and password are
        // stored as null, and with any other mode they are kept. The user certificate fields
        // follow AuthenticationMode ByCertificate in the same way.
        itemToSave.General.ServerCertificate = securityMode != SecurityMode.None ? procedureSecurityDb.General.ServerCertificate : null;
        itemToSave.General.ServerCertificatePassword = securityMode != SecurityMode.None ? procedureSecurityDb.General.ServerCertificatePassword : null;
        itemToSave.Authentication.UserCertificate = authenticationMode == AuthenticationMode.ByCertificate ? procedureSecurityDb.Authentication.UserCertificate : null;
        itemToSave.Authentication.UserCertificatePassword = authenticationMode == AuthenticationMode.ByCertificate ? procedureSecurityDb.Authentication.UserCertificatePassword : null;

        // The row is matched by ProcedureSecurityId; if no row has that id, nothing is updated.
        const string query = "UPDATE ProcedureSecurityDb SET ServerCertificate = @ServerCertificate, ServerCertificatePassword = @ServerCertificatePassword, AutoAcceptUntrustedCertificates = @AutoAcceptUntrustedCertificates, SecurityMode = @SecurityMode, SecurityAlgorithm = @SecurityAlgorithm, AuthenticationMode = @AuthenticationMode, Username = @Username, Password = @Password, UserCertificate = @UserCertificate, UserCertificatePassword = @UserCertificatePassword WHERE ProcedureSecurityId = @ProcedureSecurityId";
        DataAccess.Execute(query, new
        {
            itemToSave.General.ServerCertificate,
            itemToSave.General.ServerCertificatePassword,
            itemToSave.General.AutoAcceptUntrustedCertificates,
            SecurityMode = securityMode,
            itemToSave.General.SecurityAlgorithm,
            AuthenticationMode = authenticationMode,
            itemToSave.Authentication.ProcedureUserCredential.Username,
            itemToSave.Authentication.ProcedureUserCredential.Password,
            itemToSave.Authentication.UserCertificate,
            itemToSave.Authentication.UserCertificatePassword,
            itemToSave.ProcedureSecurityId
        });
        // The cache is replaced only after the UPDATE returns, and the event carries this same
        // object.
        InDatabaseItem = procedureSecurityDb;

        var publishEvent = new ProcedureSecurityChangedEvent(itemToSave);
        EventPublisher.Publish(publishEvent);
    }
}
