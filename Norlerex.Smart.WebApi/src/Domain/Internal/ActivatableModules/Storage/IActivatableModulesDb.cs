/*
 * Storage contract for activatable modules: list them, list those not yet in the database, add
 * activation statuses, update, delete all, check licences, and react to licence periods and clock
 * changes.
 */
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;

public interface IActivatableModulesDb
{
    List<ActivatableModule> GetAll();
    List<ActivatableModule> GetAllWhereAreNotInDatabase();
    void AddRange(List<ActivationStatusDb> modulesActivationStatus);
    void Update(ActivatableModule activatableModule);
    bool HasIndustry40Licence();
    bool HasSmartLicence();
    void DeleteAll();
    void StartUpdateLicencePeriod();
    void DateTimeHasChanged(DateTime previousValue, DateTime newValue);
}
