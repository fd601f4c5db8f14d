/*
 * Combines module definitions from a JSON source with their rows in the ActivationStatus table,
 * and writes activation state back to that table. GetAll translates each module's name and
 * description, copies the stored keys and validity date onto it, and marks it deactivated once
 * that date has passed. Update inserts or updates a module's row, then refreshes the static
 * licence flags; the Has…Licence methods return those flags and fill them from GetAll only while
 * they are still null. StartUpdateLicencePeriod and DateTimeHasChanged act only on the
 * "updateSingle" row. The first opens a 30-day validity window, and the second shifts that window
 * when the system clock changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;

public sealed class ActivatableModulesDb : IActivatableModulesDb
{
    private const string Industry40ModuleId = "industry40";
    private const string BarcodeModuleId = "barcode";
    private const string MessageStepInProcess = "messageStepInProcess";
    private const string UpdateSingle = "updateSingle";
    private readonly ActivatableModulesJsonFile JsonModules;

    private readonly ITranslationService TranslationService;
    private readonly IDateTimeProvider DateTimeProvider;
    private readonly IDataAccess DataAccess;

    /// <summary>
    /// These flags are static, so every instance shares them. Null means not loaded yet. Update
    /// overwrites a flag after each write, and the matching Has…Licence method fills it on its
    /// first read.
    /// </summary>
    public static bool? IsIndustry40Licenced { get; set; }
    public static bool? IsBarcodeLicenced { get; set; }
    public static bool? IsMessageStepInProcessLicenced { get; set; }

    public ActivatableModulesDb(ActivatableModulesJsonFile jsonModules, ITranslationService translationService,
        IDateTimeProvider dateTimeProvider,
        IDataAccess dataAccess)
    {
        JsonModules = jsonModules;
        TranslationService = translationService;
        DateTimeProvider = dateTimeProvider;
        DataAccess = dataAccess;
    }

    /// <summary>
    /// Returns every module from the JSON source, enriched with its stored state. A module with no
    /// row keeps the values it came with from the JSON source, apart from the translated texts.
    /// </summary>
    public List<ActivatableModule> GetAll()
    {
        var modules = JsonModules.GetAll();
        var modulesInDb = DataAccess.ToList<ActivationStatusDb>("Select * from ActivationStatus");

        // Matching on ModuleId ignores case. Two rows whose ModuleIds differ only in case make
        // ToDictionary throw.
        var dict = modulesInDb.ToDictionary(c => c.ModuleId, StringComparer.InvariantCultureIgnoreCase);
        foreach (var activatableModule in modules)
        {
            activatableModule.Description = TranslationService.Translate(activatableModule.Description);
            activatableModule.ModuleName = TranslationService.Translate(activatableModule.ModuleName);
            if (!dict.ContainsKey(activatableModule.ModuleId))
            {
                continue;
            }

            var statusInDb = dict[activatableModule.ModuleId];
            activatableModule.ActivationIsValidUntil = statusInDb.ActivationIsValidUntil;
            activatableModule.RequestKey = statusInDb.RequestKey;
            activatableModule.ReleaseKey = statusInDb.ReleaseKey;
            activatableModule.ShutDownKey = statusInDb.ShutdownKey;
            activatableModule.PreviousShutDownKey = statusInDb.PreviousShutDownKey;
            activatableModule.State = statusInDb.IsActivated ? ActivationState.Activated : ActivationState.Deactivated;
            // An expired validity date overrides the stored flag. For example, a row with
            // IsActivated true that is valid until day 10 reads as Deactivated on day 11. A null
            // date never expires.
            if (activatableModule.ActivationIsValidUntil is {} t
                && t < DateTimeProvider.CurrentDateTime)
                activatableModule.State = ActivationState.Deactivated;
        }

        return modules;
    }

    /// <summary>
    /// Returns the modules that have a positive EzmLicenseId and no ActivationStatus row. The
    /// ModuleId comparison ignores case.
    /// </summary>
    public List<ActivatableModule> GetAllWhereAreNotInDatabase()
    {
        var modules = JsonModules.GetAll().ToList();
        var dict = DataAccess.ToList<string>("Select ModuleId from ActivationStatus ")
            .ToHashSet(c => c, StringComparer.InvariantCultureIgnoreCase);

        var toJsonModules = new List<ActivatableModule>();
        foreach (var activatableModule in modules)
        {
            // Modules with an EzmLicenseId of zero or less are never returned, even when they have
            // no row.
            if (activatableModule.EzmLicenseId <= 0) continue;
            if (!dict.Contains(activatableModule.ModuleId)) toJsonModules.Add(activatableModule);
        }

        return toJsonModules;
    }

    /// <summary>
    /// Each status is inserted by its own INSERT statement, in list order. If one insert throws,
    /// the rows already inserted stay in place.
    /// </summary>
    public void AddRange(List<ActivationStatusDb> modulesActivationStatus)
    {
        foreach (var moduleActivationStatus in modulesActivationStatus)
        {
            Add(moduleActivationStatus);
        }
    }

    private void Add(ActivationStatusDb module)
    {
        this.DataAccess.Execute(
            "INSERT INTO ActivationStatus (ModuleId, RequestKey, ReleaseKey,IsActivated, ShutdownKey,PreviousShutDownKey, ActivationIsValidUntil) VALUES (@ModuleId, @RequestKey, @ReleaseKey,@IsActivated, @ShutdownKey, @PreviousShutDownKey, @ActivationIsValidUntil)",
            new
            {
                module.RequestKey,
                module.ReleaseKey,
                module.IsActivated,
                module.ShutdownKey,
                module.PreviousShutDownKey,
                module.ActivationIsValidUntil,
                module.ModuleId
            });
    }

    /// <summary>
    /// Upserts by ModuleId: an existing row is updated and a missing one is inserted. The shut-down
    /// and request keys come from the module as they are.
    /// </summary>
    public void Update(ActivatableModule activatableModule)
    {
        var moduleInDb = DataAccess.FirstOrDefault<ActivationStatusDb>(
            "Select * from ActivationStatus where ModuleId = @ModuleId",
            new { activatableModule.ModuleId });
 
        var isNull = moduleInDb == null;
        var obj = moduleInDb ?? new ActivationStatusDb();


        obj.IsActivated = activatableModule.State == ActivationState.Activated;
        obj.RequestKey = activatableModule.RequestKey;
        obj.ReleaseKey = activatableModule.ReleaseKey;
        obj.ShutdownKey = activatableModule.ShutDownKey;
        obj.PreviousShutDownKey = activatableModule.PreviousShutDownKey;
        // Every call clears the validity date, so any running licence window on this module's row
        // is removed.
        obj.ActivationIsValidUntil = null;

        if (isNull)
            Add(obj);
        else
            Update(activatableModule.ModuleId, obj);
        // Keeps the static cache in step with what was just written, so the Has…Licence methods
        // return the new state without reading the database again. For the module IDs compared
        // here, the cache receives IsActivated.
        if (activatableModule.ModuleId.IsTheSameIgnoreCase(ActivatableModulesDb.Industry40ModuleId))
            ActivatableModulesDb.IsIndustry40Licenced = obj.IsActivated;
        else if (activatableModule.ModuleId.IsTheSameIgnoreCase(ActivatableModulesDb.BarcodeModuleId))
            ActivatableModulesDb.IsBarcodeLicenced = obj.IsActivated;
        else if (activatableModule.ModuleId.IsTheSameIgnoreCase(ActivatableModulesDb.MessageStepInProcess))
            ActivatableModulesDb.IsMessageStepInProcessLicenced = obj.IsActivated;
    }

    private void Update(string moduleId, ActivationStatusDb activationStatusDb)
    {
        DataAccess.Execute(
            "UPDATE ActivationStatus SET RequestKey = @RequestKey, ReleaseKey = @ReleaseKey, IsActivated = @IsActivated, ShutdownKey = @ShutdownKey, PreviousShutDownKey = @PreviousShutDownKey, ActivationIsValidUntil= @ActivationIsValidUntil where ModuleId = @moduleId",
            new
            {
                activationStatusDb.RequestKey,
                activationStatusDb.ReleaseKey,
                activationStatusDb.IsActivated,
                activationStatusDb.ShutdownKey,
                activationStatusDb.PreviousShutDownKey,
                activationStatusDb.ActivationIsValidUntil,
                moduleId
            });
    }

    /// <summary>
    /// After the first call, returns the cached value. The first call loads all modules through
    /// GetAll, which means a database query plus translations. If the module is missing, false is
    /// cached. Otherwise the module's IsLicenced is cached.
    /// </summary>
    public bool HasIndustry40Licence()
    {
        if (IsIndustry40Licenced is {} licensed)
        {
            return licensed;
        }

        var module = GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(ActivatableModulesDb.Industry40ModuleId));
        if (module == null)
        {
            IsIndustry40Licenced = false;
            return IsIndustry40Licenced.Value;
        }

        IsIndustry40Licenced = module.IsLicenced;
        return IsIndustry40Licenced.Value;
    }
    
    /// <summary>
    /// Uses the same cache-then-GetAll pattern as HasIndustry40Licence, for the message-step
    /// module.
    /// </summary>
    public bool HasMessageStepLicence()
    {
        if (IsMessageStepInProcessLicenced is {} licensed)
        {
            return licensed;
        }

        var module = GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(ActivatableModulesDb.MessageStepInProcess));
        if (module == null)
        {
            IsMessageStepInProcessLicenced = false;
            return IsMessageStepInProcessLicenced.Value;
        }

        IsMessageStepInProcessLicenced = module.IsLicenced;
        return IsMessageStepInProcessLicenced.Value;
    }
    
    /// <summary>
    /// Uses the same cache-then-GetAll pattern, for the barcode module.
    /// </summary>
    public bool HasBarcodeLicence()
    {
        if (IsBarcodeLicenced is {} licensed)
        {
            return licensed;
        }

        var module = GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(ActivatableModulesDb.BarcodeModuleId));
        if (module == null)
        {
            IsBarcodeLicenced = false;
            return IsBarcodeLicenced.Value;
        }

        IsBarcodeLicenced = module.IsLicenced;
        return IsBarcodeLicenced.Value;
    }

    /// <summary>
    /// Removes all status rows. The static licence flags are left as they are.
    /// </summary>
    public void DeleteAll()
    {
        DataAccess.Execute("Delete from ActivationStatus");
    }

    /// <summary>
    /// Starts a 30-day window for the "updateSingle" row, counted from the provider's current time.
    /// </summary>
    public void StartUpdateLicencePeriod()
    {
        var now = this.DateTimeProvider.CurrentDateTime;
        var dbModule = this.DataAccess.FirstOrDefault<ActivationStatusDb>(
            "Select * from ActivationStatus where ModuleId = @UpdateSingle", new { UpdateSingle });

        // If a date is already set, the window is kept, so repeated calls never extend it.
        if (dbModule.ActivationIsValidUntil.HasValue) return;
        dbModule.ActivationIsValidUntil = now.AddDays(30);
        this.Update(dbModule.ModuleId, dbModule);
    }

    /// <summary>
    /// Moves the "updateSingle" validity date so the remaining time survives a clock change. For
    /// example, with a date of day 20, a previous clock of day 5 and a new clock of day 8, the gap
    /// is 15 days and the new date becomes day 23.
    /// </summary>
    public void DateTimeHasChanged(DateTime previousValue, DateTime newValue)
    {
        var dbModule = this.DataAccess.FirstOrDefault<ActivationStatusDb>(
            "Select * from ActivationStatus where ModuleId = @UpdateSingle", new { UpdateSingle });

        if (!dbModule.ActivationIsValidUntil.HasValue) return;
        // A date that had already passed by the previous clock time is left unchanged.
        if (dbModule.ActivationIsValidUntil < previousValue) return;
        var gapBetweenActivationIsValidUntilAndLastModifiedDateTime =
            dbModule.ActivationIsValidUntil.Value - previousValue;

        var newActivationIsValidUntil = newValue.Add(gapBetweenActivationIsValidUntilAndLastModifiedDateTime);
        dbModule.ActivationIsValidUntil = newActivationIsValidUntil;
        this.Update(dbModule.ModuleId, dbModule);
    }
}
