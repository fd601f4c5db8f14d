/*
 * Storage contract for licences: find one by feature, list them by feature name, and insert or
 * update one.
 */
using System.Collections.Generic;
using Norlerex.License.Core.Model;

namespace Norlerex.License.Core.Services.Persistence
{
	public interface ILicencePersistence
	{

		AppLicence FindOrDefault(AppFeature feature);

		List<AppLicence> FindByLicenceFeatureName(string licenceFeatureName);

		void AddOrUpdate(AppLicence newLicence);
	}
}
