/*
 * Writes audit trail rows for create, edit and delete operations on stored objects. Each public
 * method first gets the audited properties registered for the type from IAuditCreation. It then
 * builds one AuditTrail per property, using one timestamp for the call, the Name claim of the
 * current HTTP user, and values formatted in the culture of the system language. The batch goes to
 * AddToDatabase, which deletes the oldest rows once the table holds MaximumAuditsInTable entries
 * and then inserts the new rows one at a time.
 */
using System.Security.Claims;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;

public sealed class AuditingService : IApiAuditingService
{
    /// <summary>
    /// Row count at which AddToDatabase starts deleting before it inserts. With 1000 rows and a
    /// batch of 12, the 12 lowest AuditTrailIDs are removed first, so the table stays at 1000.
    /// </summary>
    private const int MaximumAuditsInTable = 1000;

    private readonly IAuditCreation AuditConfiguration;
    private readonly IDateTimeProvider DateTimeProvider;
    private readonly IDataAccess DataAccess;
    private readonly IHttpContextAccessor HttpContextAccessor;
    private readonly IGeneralSettingsServiceDb GeneralSettingsService;

    public AuditingService(IAuditCreation auditConfiguration, IDateTimeProvider dateTimeProvider,
        IDataAccess dataAccess, IHttpContextAccessor httpContextAccessor, IGeneralSettingsServiceDb generalSettingsService)
    {
        AuditConfiguration = auditConfiguration;
        DateTimeProvider = dateTimeProvider;
        DataAccess = dataAccess;
        HttpContextAccessor = httpContextAccessor;
        GeneralSettingsService = generalSettingsService;
    }


    public void AuditDelete<TDatabase>(TDatabase dirtyObject)
    {
        // typeof uses the compile-time type argument, not the runtime type of dirtyObject, so both
        // the stored table name and the audited property list follow the declared type.
        var tableName = typeof(TDatabase).Name.RemoveDbSuffix();
        var audits = new List<AuditTrail>();
        // One timestamp is taken per call, so every row in this batch has the same Date.
        var currentDateTime = DateTimeProvider.CurrentDateTime;

        // When this list is empty, no property rows are written; only the marker row can be added.
        var tableMemberExpression = AuditConfiguration.GetPropertyInfoForTable<TDatabase>();

        // This is null when there is no current HttpContext, as outside a request, or when the
        // user has no Name claim; rows are then stored with a null UserName.
        var userName = HttpContextAccessor.HttpContext?.User.Claims
            .FirstOrDefault(c => c.Type == ClaimTypes.Name)?.Value;
        
        
        // The language is read on every call. A name the CultureInfo constructor rejects makes it
        // throw before any row is written.
        var language = GeneralSettingsService.GetGeneralSetting().SystemLanguage;
        var culture = new System.Globalization.CultureInfo(language);

            foreach (var member in tableMemberExpression)
            {
                var value = member.GetValue(dirtyObject);

                var columnName = member.Name;

                // For a delete, NewValue stays null and OldValue holds the value being removed.
                var auditEntry = new AuditTrail() {Action = "DeleteAudit", Table = tableName, Column = columnName, NewValue = null, Date = currentDateTime, UserName = userName};
                
                // Values are formatted with the system culture, so 1.5 is stored as "1,5" under
                // de-DE. A null property leaves OldValue null.
                if (value != null)
                    auditEntry.OldValue = Convert.ToString(value, culture);

                audits.Add(auditEntry);
            }

            // The table name is compared case-insensitively. Sequence and BarCodeEntry get one
            // extra PlusMoreChanges row, whose NewValue text says further changes are not tracked.
            if (tableName.IsTheSameIgnoreCase("Sequence") || tableName.IsTheSameIgnoreCase("BarCodeEntry") )
                audits.Add(new AuditTrail() { Table = tableName, Action = "DeleteAudit", Column = "PlusMoreChanges", OldValue = string.Empty, NewValue = "PlusMoreChangesNottracked", Date = currentDateTime, UserName = userName});

        AddToDatabase(audits);
    }

    /// <summary>
    /// This mirrors AuditDelete for new objects: each audited property becomes a CreateAudit row
    /// with a null OldValue.
    /// </summary>
    public void AuditCreate<TViewModel>(TViewModel dirtyViewModel)
    {
        var tableName = typeof(TViewModel).Name.RemoveDbSuffix();
        var audits = new List<AuditTrail>();
        var currentDateTime = DateTimeProvider.CurrentDateTime;
        var tableMemberExpression = AuditConfiguration.GetPropertyInfoForTable<TViewModel>();

        var userName = HttpContextAccessor.HttpContext?.User.Claims
            .FirstOrDefault(c => c.Type == ClaimTypes.Name)?.Value;
        
        var language = GeneralSettingsService.GetGeneralSetting().SystemLanguage;
        var culture = new System.Globalization.CultureInfo(language);

        foreach (var member in tableMemberExpression)
        {
            var value = member.GetValue(dirtyViewModel);

            var columnName = member.Name;

            var auditEntry = new AuditTrail() { Table = tableName, Action = "CreateAudit", Column = columnName, OldValue = null, Date = currentDateTime, UserName = userName};
                
            if (value != null)
                auditEntry.NewValue = Convert.ToString(value, culture);

            audits.Add(auditEntry);
        }

        if (tableName.IsTheSameIgnoreCase("Sequence") ||  tableName.IsTheSameIgnoreCase("BarCodeEntry") )
            audits.Add(new AuditTrail() { Table = tableName, Action = "CreateAudit", Column = "PlusMoreChanges", OldValue = string.Empty, NewValue = "PlusMoreChangesNottracked", Date = currentDateTime, UserName = userName});

        AddToDatabase(audits);
    }

    /// <summary>
    /// Every audited property gets an EditAudit row whether or not its value changed, because the
    /// two objects are never compared.
    /// </summary>
    public void AuditChanges<TDatabase>(TDatabase existingDatabaseObject, TDatabase dirtyViewModel)
    {
        var currentDateTime = DateTimeProvider.CurrentDateTime;
        var existingAudits = CreateAuditEntries(existingDatabaseObject, dirtyViewModel, currentDateTime);
        AddToDatabase(existingAudits);
    }

    /// <summary>
    /// Builds the edit rows but does not write them; the caller supplies the timestamp. Both
    /// objects are read through the same PropertyInfo list, so each must be a T or a subtype of T.
    /// </summary>
    private List<AuditTrail> CreateAuditEntries<T>(T existingObject, T dirtyObject, DateTime dateTime)
    {
        var existingAudits = new List<AuditTrail>();
        var tableName = typeof(T).Name.RemoveDbSuffix();
        var tableMemberExpression = AuditConfiguration.GetPropertyInfoForTable<T>();

        var userName = HttpContextAccessor.HttpContext?.User.Claims
            .FirstOrDefault(c => c.Type == ClaimTypes.Name)?.Value;

        var language = GeneralSettingsService.GetGeneralSetting().SystemLanguage;
        var culture = new System.Globalization.CultureInfo(language);


        foreach (var member in tableMemberExpression)
        {
            var oldValue = member.GetValue(existingObject);
            var newValue = member.GetValue(dirtyObject);
            var columnName = member.Name;

            var auditEntry = new AuditTrail() { Table = tableName, Action = "EditAudit", Column = columnName, Date = dateTime, UserName = userName};
            
            // Old and new values are formatted separately, so a property changed to null gives a
            // row with only OldValue filled in.
            if (oldValue != null)
            {
                auditEntry.OldValue = Convert.ToString(oldValue, culture);
            }
            if (newValue != null)
            {
                auditEntry.NewValue = Convert.ToString(newValue, culture);
            }
            existingAudits.Add(auditEntry);
        }

        // Only edits add the marker row for ProcedureSecurity; edits of Sequence and BarCodeEntry
        // get none.
        if (tableName.IsTheSameIgnoreCase("ProcedureSecurity"))
        {
            existingAudits.Add(new AuditTrail() { Table = tableName, Action = "EditAudit", Column = "PlusMoreChanges", OldValue = string.Empty, NewValue = "PlusMoreChangesNottracked", Date = dateTime, UserName = userName});
        }

        return existingAudits;
    }

    private void AddToDatabase(List<AuditTrail> audits)
    {
        // The total row count is read before each batch is written.
        var count = DataAccess.FirstOrDefault<int>("Select COUNT(*) From AuditTrailDb");

        // Rows are deleted only at or above the limit, and only as many as are about to be
        // inserted. With 1003 rows and 2 new entries, 2 rows are deleted and the table holds 1003
        // again after the inserts.
        if (count >= MaximumAuditsInTable)
        {
            // The lowest AuditTrailIDs are treated as the oldest entries, which relies on IDs
            // growing in insertion order.
            DataAccess.Execute("Delete  from AuditTrailDb where AuditTrailID IN (Select AuditTrailID from AuditTrailDb order by AuditTrailID LIMIT @Count)", new {Count = audits.Count});
        }

        foreach (var audit in audits)
        {
            // Each row is a separate INSERT. The property names of the anonymous object match the
            // @ placeholders in the statement.
            DataAccess.Execute("Insert INTO AuditTrailDB ([Table],[Column],Action, OldValue, NewValue, [Date], Username) VALUES (@Table,@Column,@Action,@OldValue,@NewValue,@Date, @UserName)", new {audit.Table, audit.Column, audit.Action, audit.OldValue, audit.NewValue, audit.Date, audit.UserName});
        }
    }
}
