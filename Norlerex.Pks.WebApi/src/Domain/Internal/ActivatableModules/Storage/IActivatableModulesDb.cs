/*
 * Declares storage for activatable modules: reading all modules or those not yet in the database,
 * adding activation status rows, updating and deleting. It also has three licence checks and hooks
 * that start a licence period update or react to the clock moving between two DateTime values.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage
{
    public interface IActivatableModulesDb
    {
        List<ActivatableModule> GetAll();
        List<ActivatableModule> GetAllWhereAreNotInDatabase();
        void AddRange(List<ActivationStatusDb> modulesActivationStatus);
        void Update(ActivatableModule activatableModule);
        bool HasIndustry40Licence();
        bool HasBarcodeLicence();
        bool HasMessageStepLicence();
        void DeleteAll();
        void StartUpdateLicencePeriod();
        void DateTimeHasChanged(DateTime previousValue, DateTime newValue);
    }
}
