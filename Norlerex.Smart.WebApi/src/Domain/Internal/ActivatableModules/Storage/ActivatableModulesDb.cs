/*
 * Merges the static module catalogue from ActivatableModulesJsonFile with the per-module
 * activation rows in the ActivationStatus table, and writes activation changes back. GetAll adds
 * stored keys, the activation flag and the expiry to each catalogue entry and translates its text;
 * Update inserts or updates one row from a module. Three static nullable flags cache the licence
 * state of the industry40, barcode and smart modules for the whole process. HasIndustry40Licence
 * and HasSmartLicence fill them lazily from GetAll, and Update overwrites them.
 * StartUpdateLicencePeriod and DateTimeHasChanged work only on the row whose ModuleId is
 * updateSingle and manage its expiry date.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage
{
    public sealed class ActivatableModulesDb : IActivatableModulesDb
    {
        private const string Industry40ModuleId = "industry40";
        private const string BarcodeModuleId = "barcode";
        private const string SmartModuleId = "smart";
        /// <summary>
        /// ModuleId of the row whose ActivationIsValidUntil is set by StartUpdateLicencePeriod and
        /// shifted by DateTimeHasChanged.
        /// </summary>
        private const string UpdateSingle = "updateSingle";

        private readonly ActivatableModulesJsonFile JsonModules;
        private readonly ITranslationService TranslationService;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly IDataAccess DataAccess;

        /// <summary>
        /// Static, so every instance shares these; null means not yet looked up, and Update or the
        /// Has methods fill them in.
        /// </summary>
        public static bool? IsIndustry40Licenced { get; set; }
        public static bool? IsBarcodeLicenced { get; set; }
        public static bool? IsSmartLicenced { get; set; }

        public ActivatableModulesDb(ActivatableModulesJsonFile jsonModules,
            ITranslationService translationService,
            IDateTimeProvider dateTimeProvider,
            IDataAccess dataAccess)
        {
            JsonModules = jsonModules;
            TranslationService = translationService;
            DateTimeProvider = dateTimeProvider;
            DataAccess = dataAccess;
        }

        /// <summary>
        /// Returns every catalogue module with a translated name and description; a module with no
        /// ActivationStatus row keeps its catalogue values for keys and state.
        /// </summary>
        public List<ActivatableModule> GetAll()
        {

            var result = JsonModules.GetAll();
            var modulesInDatabase = DataAccess.ToList<ActivationStatusDb>("Select * from ActivationStatus");
            // The lookup ignores case, so rows whose ModuleId differs only by case collide and
            // make ToDictionary throw.
            var moduleDb = modulesInDatabase.ToDictionary(c => c.ModuleId, StringComparer.InvariantCultureIgnoreCase);
            foreach (var module in result)
            {
                module.Description = TranslationService.Translate(module.Description);
                module.ModuleName = TranslationService.Translate(module.ModuleName);

                if (moduleDb.ContainsKey(module.ModuleId) == false)
                {
                    continue;
                }

                var presentModule = moduleDb[module.ModuleId];

                module.ActivationIsValidUntil = presentModule.ActivationIsValidUntil;
                module.RequestKey = presentModule.RequestKey;
                module.ReleaseKey = presentModule.ReleaseKey;
                module.ShutDownKey = presentModule.ShutdownKey;
                module.PreviousShutDownKey = presentModule.PreviousShutDownKey;
                module.State = presentModule.IsActivated ? ActivationState.Activated : ActivationState.Deactivated;

                // A stored expiry earlier than the current time overrides the flag: a row with
                // IsActivated true whose ActivationIsValidUntil was yesterday comes back
                // Deactivated.
                if (module.ActivationIsValidUntil.HasValue &&
                    module.ActivationIsValidUntil < DateTimeProvider.CurrentDateTime)
                    module.State = ActivationState.Deactivated;

            }

            return result;
        }

        /// <summary>
        /// Lists catalogue modules that have a positive EzmLicenseId but no ActivationStatus row
        /// yet, matching ModuleId without regard to case.
        /// </summary>
        public List<ActivatableModule> GetAllWhereAreNotInDatabase()
        {
            var allGenerics = JsonModules.GetAll().ToList();
            var generics = DataAccess.ToList<string>("Select ModuleId from ActivationStatus ").ToHashSet(c => c, StringComparer.InvariantCultureIgnoreCase);
            var result = new List<ActivatableModule>();
            foreach (var module in allGenerics)
            {
                if (module.EzmLicenseId <= 0) continue;
                if (generics.Contains(module.ModuleId) == false)
                    result.Add(module);
            }

            return result;
        }

        /// <summary>
        /// Issues one INSERT per item, in list order.
        /// </summary>
        public void AddRange(List<ActivationStatusDb> modulesActivationStatus)
        {
            foreach (var module in modulesActivationStatus)
            {
                Add(module);
            }
        }

        private void Add(ActivationStatusDb module)
        {
            DataAccess.Execute("INSERT INTO ActivationStatus (ModuleId, RequestKey, ReleaseKey,IsActivated, ShutdownKey,PreviousShutDownKey, ActivationIsValidUntil) VALUES (@ModuleId, @RequestKey, @ReleaseKey,@IsActivated, @ShutdownKey, @PreviousShutDownKey, @ActivationIsValidUntil)",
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
        /// Loads the row by ModuleId and overwrites its keys and its activation flag, taken from
        /// the module's State. It inserts the row when none was found and otherwise updates it in
        /// place.
        /// </summary>
        public void Update(ActivatableModule activatableModule)
        {
            var activationStatusDb = DataAccess.FirstOrDefault<ActivationStatusDb>("Select * from ActivationStatus where ModuleId = @ModuleId",
                new { activatableModule.ModuleId });
            var isNew = activationStatusDb == null;
            var moduleDb = activationStatusDb ?? new ActivationStatusDb();
            moduleDb.IsActivated = activatableModule.State == ActivationState.Activated;
            moduleDb.RequestKey = activatableModule.RequestKey;
            moduleDb.ReleaseKey = activatableModule.ReleaseKey;
            moduleDb.ShutdownKey = activatableModule.ShutDownKey;
            moduleDb.PreviousShutDownKey = activatableModule.PreviousShutDownKey;

            // Every save through this method clears the expiry, so a module that had a date limit
            // comes back from GetAll without one afterwards.
            moduleDb.ActivationIsValidUntil = null;

            if (isNew)
            {
                Add(moduleDb);
            }
            else
            {
                Update(activatableModule.ModuleId, moduleDb);
            }

            // Keeps the static cache in line with what was just written, so later Has calls see
            // the new state without reading the database; other module IDs leave the cache alone.
            if (activatableModule.ModuleId.IsTheSameIgnoreCase(Industry40ModuleId))
                IsIndustry40Licenced = moduleDb.IsActivated;
            else if (activatableModule.ModuleId.IsTheSameIgnoreCase(BarcodeModuleId))
                IsBarcodeLicenced = moduleDb.IsActivated;
            else if (activatableModule.ModuleId.IsTheSameIgnoreCase(SmartModuleId))
                IsSmartLicenced = moduleDb.IsActivated;
        }

        /// <summary>
        /// The WHERE clause uses the moduleId argument, not the ModuleId inside activationStatusDb,
        /// and every other column is overwritten, including ActivationIsValidUntil.
        /// </summary>
        private void Update(string moduleId, ActivationStatusDb activationStatusDb)
        {
            DataAccess.Execute("UPDATE ActivationStatus SET RequestKey = @RequestKey, ReleaseKey = @ReleaseKey, IsActivated = @IsActivated, ShutdownKey = @ShutdownKey, PreviousShutDownKey = @PreviousShutDownKey, ActivationIsValidUntil= @ActivationIsValidUntil where ModuleId = @moduleId",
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
        /// Returns the cached flag once it is set; otherwise it runs the full GetAll and caches the
        /// module's IsLicenced, or false when the catalogue has no industry40 module. The cached
        /// value stays until Update or a direct set replaces it.
        /// </summary>
        public bool HasIndustry40Licence()
        {
            if (IsIndustry40Licenced != null)
            {
                return IsIndustry40Licenced.Value;
            }

            var modul = GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(Industry40ModuleId));
            if (modul == null)
            {
                IsIndustry40Licenced = false;
                return IsIndustry40Licenced.Value;
            }

            IsIndustry40Licenced = modul.IsLicenced;
            return IsIndustry40Licenced.Value;
        }

        /// <summary>
        /// Same lazy lookup as HasIndustry40Licence, for the smart module.
        /// </summary>
        public bool HasSmartLicence()
        {
            if (IsSmartLicenced != null)
            {
                return IsSmartLicenced.Value;
            }

            var modul = GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(SmartModuleId));
            if (modul == null)
            {
                IsSmartLicenced = false;
                return IsSmartLicenced.Value;
            }

            IsSmartLicenced = modul.IsLicenced;
            return IsSmartLicenced.Value;
        }

        public void DeleteAll()
        {
            DataAccess.Execute("Delete from ActivationStatus");
        }

        /// <summary>
        /// Starts a 30-day window for the updateSingle row, counted from the provider's current
        /// time. If an expiry is already stored, the call changes nothing, so repeated calls do not
        /// extend it.
        /// </summary>
        public void StartUpdateLicencePeriod()
        {
            var presentDate = DateTimeProvider.CurrentDateTime;
            var moduleDb = DataAccess.FirstOrDefault<ActivationStatusDb>("Select * from ActivationStatus where ModuleId = @UpdateSingle", new { UpdateSingle });
            if (moduleDb.ActivationIsValidUntil.HasValue) return;
            moduleDb.ActivationIsValidUntil = presentDate.AddDays(30);
            Update(moduleDb.ModuleId, moduleDb);
        }

        /// <summary>
        /// Moves the updateSingle expiry by the same offset the clock moved, keeping the remaining
        /// time: if the expiry is 9 days after previousValue, it becomes newValue plus 9 days.
        /// Nothing happens when no expiry is stored or when it already lies before previousValue.
        /// </summary>
        public void DateTimeHasChanged(DateTime previousValue, DateTime newValue)
        {
            var moduleDb = DataAccess.FirstOrDefault<ActivationStatusDb>("Select * from ActivationStatus where ModuleId = @UpdateSingle", new { UpdateSingle });
            if (moduleDb.ActivationIsValidUntil == null) return;
            if (moduleDb.ActivationIsValidUntil < previousValue) return;

            var distance = moduleDb.ActivationIsValidUntil.Value - previousValue;
            var newDateTime = newValue.Add(distance);
            moduleDb.ActivationIsValidUntil = newDateTime;
            Update(moduleDb.ModuleId, moduleDb);
        }
    }
}
