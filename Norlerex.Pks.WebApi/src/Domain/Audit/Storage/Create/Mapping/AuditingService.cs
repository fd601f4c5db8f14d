/*
 * Writes audit rows for create, edit and delete operations on any object type. Each public method
 * asks IAuditCreation for the type's audited properties and reads their values by reflection. It
 * builds one AuditTrail per property, stamped with one timestamp from IDateTimeProvider, the
 * current HTTP user's Name claim and a table name derived from the type. Values become text in the
 * culture named by the general settings' SystemLanguage, while two settings properties are
 * translated instead. Sequence and BarCodeEntry get one extra marker row. AddToDatabase trims old
 * rows once the table holds 1000 or more, then inserts the batch.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping
{
    public sealed class AuditingService : IApiAuditingService
    {
        /// <summary>
        /// Row count at which AddToDatabase starts deleting, not a hard cap. At 998 rows, a batch
        /// of 5 is inserted without deleting, giving 1003. From then on each batch deletes as many
        /// rows as it inserts, so the count stays at 1003.
        /// </summary>
        private const int MaximumAuditsInTable = 1000;
        private readonly IAuditCreation AuditConfiguration;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly IDataAccess DataAccess;
        private readonly IHttpContextAccessor HttpContextAccessor;
        private readonly IGeneralSettingsServiceDb GeneralSettingsService;
        private readonly ITranslationService TranslationService;
        public AuditingService
        (
            IAuditCreation auditConfiguration,
            IDateTimeProvider dateTimeProvider,
            ITranslationService translationService,
            IDataAccess dataAccess,
            IHttpContextAccessor httpContextAccessor,
            IGeneralSettingsServiceDb generalSettingsService)
        {
            AuditConfiguration = auditConfiguration;
            DateTimeProvider = dateTimeProvider;
            DataAccess = dataAccess;
            HttpContextAccessor = httpContextAccessor;
            GeneralSettingsService = generalSettingsService;
            TranslationService = translationService;
        }

        /// <summary>
        /// Records one DeleteAudit row per audited property of the object being removed, with its
        /// current value as OldValue and NewValue null; a null property leaves OldValue null rather
        /// than an empty string.
        /// </summary>
        public void AuditDelete<TDatabase>(TDatabase dirtyObject)
        {
            var tableName = typeof(TDatabase).Name.RemoveDbSuffix();
            var audits = new List<AuditTrail>();
            var dateTime = DateTimeProvider.CurrentDateTime;
            var memberExpressions = AuditConfiguration.GetPropertyInfoForTable<TDatabase>();
            // Requires an HttpContext whose user has a Name claim; its value becomes UserName on
            // every row of the batch.
            var name = HttpContextAccessor.HttpContext.User.Claims.FirstOrDefault(c => c.Type == System.Security.Claims.ClaimTypes.Name).Value;
            var systemLanguage = GeneralSettingsService.GetGeneralSetting().SystemLanguage;
            // Convert.ToString formats numbers and dates with this culture, so 1.5 is stored as
            // "1,5" when SystemLanguage is "de-DE" and as "1.5" under "en-US".
            var culture = new System.Globalization.CultureInfo(systemLanguage);
            foreach (var property in memberExpressions)
            {
                var oldValue = property.GetValue(dirtyObject);
                var propertyName = property.Name;

                var audit = new AuditTrail
                {
                    Action = "DeleteAudit",
                    Table = tableName,
                    Column = propertyName,
                    NewValue = null,
                    Date = dateTime,
                    UserName = name
                };

                if (oldValue != null)
                    audit.OldValue = Convert.ToString(oldValue, culture);

                audits.Add(audit);
            }

            // IsTheSameIgnoreCase makes this a case-insensitive match. For these two tables, one
            // extra row with Column "PlusMoreChanges" and an empty OldValue is appended after the
            // per-property rows.
            if (tableName.IsTheSameIgnoreCase("Sequence") || tableName.IsTheSameIgnoreCase("BarCodeEntry"))
            {
                audits.Add(new AuditTrail
                {
                    Table = tableName,
                    Action = "DeleteAudit",
                    Column = "PlusMoreChanges",
                    OldValue = string.Empty,
                    NewValue = "PlusMoreChangesNottracked",
                    Date = dateTime,
                    UserName = name
                });
            }

            AddToDatabase(audits);
        }

        /// <summary>
        /// Mirror of AuditDelete for a new object: each audited property gives a CreateAudit row
        /// with OldValue null and the current value, when not null, as NewValue.
        /// </summary>
        public void AuditCreate<TViewModel>(TViewModel dirtyViewModel)
        {
            var tableName = typeof(TViewModel).Name.RemoveDbSuffix();
            var audits = new List<AuditTrail>();
            var dateTime = DateTimeProvider.CurrentDateTime;
            var memberExpressions = AuditConfiguration.GetPropertyInfoForTable<TViewModel>();
            var name = HttpContextAccessor.HttpContext.User.Claims.FirstOrDefault(c => c.Type == System.Security.Claims.ClaimTypes.Name).Value;
            var systemLanguage = GeneralSettingsService.GetGeneralSetting().SystemLanguage;
            var culture = new System.Globalization.CultureInfo(systemLanguage);
            foreach (var property in memberExpressions)
            {
                var audit = new AuditTrail
                {
                    Table = tableName,
                    Action = "CreateAudit",
                    Column = property.Name,
                    OldValue = null,
                    Date = dateTime,
                    UserName = name
                };

                var newValue = property.GetValue(dirtyViewModel);

                if (newValue != null)
                    audit.NewValue = Convert.ToString(newValue, culture);


                audits.Add(audit);
            }

            if (tableName.IsTheSameIgnoreCase("Sequence") || tableName.IsTheSameIgnoreCase("BarCodeEntry"))
            {
                audits.Add(new AuditTrail
                {
                    Table = tableName,
                    Action = "CreateAudit",
                    Column = "PlusMoreChanges",
                    OldValue = string.Empty,
                    NewValue = "PlusMoreChangesNottracked",
                    Date = dateTime,
                    UserName = name
                });
            }

            AddToDatabase(audits);
        }

        /// <summary>
        /// Captures one timestamp and passes it down, so every EditAudit row of the batch shares
        /// the same Date.
        /// </summary>
        public void AuditChanges<TDatabase>(TDatabase existingDatabaseObject, TDatabase dirtyViewModel)
        {
            var dateTime = DateTimeProvider.CurrentDateTime;
            var audits = CreateAuditEntries(existingDatabaseObject, dirtyViewModel, dateTime);

            AddToDatabase(audits);
        }

        /// <summary>
        /// Builds one EditAudit row per audited property of T, holding old and new text side by
        /// side. There is no equality check, so an unchanged property still produces a row whose
        /// OldValue equals NewValue.
        /// </summary>
        private List<AuditTrail> CreateAuditEntries<T>(T existingObject, T dirtyObject, DateTime dateTime)
        {
            var createdAudits = new List<AuditTrail>();
            var tableName = typeof(T).Name.RemoveDbSuffix();
            var memberExpressions = AuditConfiguration.GetPropertyInfoForTable<T>();
            var name = HttpContextAccessor.HttpContext.User.Claims.FirstOrDefault(c => c.Type == System.Security.Claims.ClaimTypes.Name).Value;
            var systemLanguage = GeneralSettingsService.GetGeneralSetting().SystemLanguage;
            var culture = new System.Globalization.CultureInfo(systemLanguage);
            // Separate lists for the old and new translated names keep the two JSON arrays apart;
            // reusing one list would make NewValue also contain the old entries.
            var translatedAudits = new List<string>();
            var translatedDirtyAudits = new List<string>();
            var webhookSetting = new List<Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model.EventsForWebhooks>();

            foreach (var property in memberExpressions)
            {
                var oldValue = property.GetValue(existingObject);
                var newValue = property.GetValue(dirtyObject);
                var propertyName = property.Name;

                var audit = new AuditTrail
                {
                    Table = tableName,
                    Action = "EditAudit",
                    Column = propertyName,
                    Date = dateTime,
                    UserName = name
                };

                if (oldValue != null)
                {
                    // Matched by both property name and declaring type name. Each list element is
                    // translated with the key "EventsForWebhooks" followed by its ToString text,
                    // and the translations are stored as a JSON array string, so two events give a
                    // two-element array.
                    if (property.Name == "SelectionOfEvents" && property.DeclaringType.Name == "WebhookSetting")
                    {
                        webhookSetting = (oldValue as List<Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model.EventsForWebhooks>);
                        foreach (var item in webhookSetting)
                            translatedAudits.Add(TranslationService.Translate("EventsForWebhooks" + item.ToString()));

                        audit.OldValue = System.Text.Json.JsonSerializer.Serialize(translatedAudits);
                    }
                    else
                        if (property.Name == "ConnectionErrorHandling" && property.DeclaringType.Name == "MqttSetting")
                    { 
                        // Stores the translation for "ConnectionErrorHandling" plus the value's
                        // ToString text instead of the raw value.
                        audit.OldValue = TranslationService.Translate("ConnectionErrorHandling" + oldValue.ToString());
                    }
                    else
                        audit.OldValue = Convert.ToString(oldValue, culture);
                }
                    
                // The same three-way choice is made for the new value; a null new value leaves
                // NewValue null.
                if (newValue != null)
                {
                    if (property.Name == "SelectionOfEvents" && property.DeclaringType.Name == "WebhookSetting")
                    {
                        webhookSetting = (newValue as List<Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model.EventsForWebhooks>);
                        foreach (var item in webhookSetting)
                            translatedDirtyAudits.Add(TranslationService.Translate("EventsForWebhooks" + item.ToString()));

                        audit.NewValue = System.Text.Json.JsonSerializer.Serialize(translatedDirtyAudits);
                    }
                    else
                        if (property.Name == "ConnectionErrorHandling" && property.DeclaringType.Name == "MqttSetting")
                    {
                        audit.NewValue = TranslationService.Translate("ConnectionErrorHandling" + newValue.ToString());
                    }
                    else
                        audit.NewValue = Convert.ToString(newValue, culture);
                }

                createdAudits.Add(audit);
            }

            if (tableName.IsTheSameIgnoreCase("Sequence") || tableName.IsTheSameIgnoreCase("BarCodeEntry"))
            {
                createdAudits.Add(new AuditTrail
                {
                    Table = tableName,
                    Action = "EditAudit",
                    Column = "PlusMoreChanges",
                    OldValue = string.Empty,
                    NewValue = "PlusMoreChangesNottracked",
                    Date = dateTime,
                    UserName = name
                });
            }

            return createdAudits;
        }

        /// <summary>
        /// Counts the whole table with one query, trims if needed, then inserts the batch. The
        /// delete runs before the inserts, so the new rows are never among those removed.
        /// </summary>
        private void AddToDatabase(List<AuditTrail> audits)
        {
            var count = DataAccess.FirstOrDefault<int>("Select COUNT(*) From AuditTrailDb");

            if (count >= MaximumAuditsInTable)
            {
                // Deletes as many rows as the batch holds, choosing the lowest AuditTrailID
                // values, which are the oldest if ids grow with each insert. With 1000 rows and a
                // batch of 12, the first twelve ids go before the 12 new rows are written.
                DataAccess.Execute("Delete " +
                                    " from AuditTrailDb" +
                                    " where AuditTrailID" +
                                    " IN (Select AuditTrailID from AuditTrailDb" +
                                         " order by AuditTrailID" +
                                         " LIMIT @Count)", new { Count = audits.Count });
            }


            foreach (var item in audits)
            {
                // One INSERT per row, in list order. AuditTrail properties are bound by name to
                // the @ parameters, and UserName is written to the Username column.
                DataAccess.Execute("Insert " +
                                   "INTO AuditTrailDB " +
                                   "([Table],[Column],Action, OldValue, NewValue, [Date], Username) " +
                                   "VALUES (@Table,@Column,@Action,@OldValue,@NewValue,@Date, @UserName)", new
                {
                    item.Table,
                    item.Column,
                    item.Action,
                    item.OldValue,
                    item.NewValue,
                    item.Date,
                    item.UserName
                });
            }
        }
    }
}
