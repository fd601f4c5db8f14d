/*
 * Models a licensable feature whose identity is its integer identifier alone. Both Equals
 * overloads, GetHashCode and the == and != operators look only at that value, so features that
 * differ only in name, catalogue number or fabrication number compare equal. The identifier is
 * get-only and fixed by the constructors, which keeps the hash stable while the text properties
 * change.
 */
using System;

namespace Norlerex.License.Model
{
    public class AppFeature : IEquatable<AppFeature>
    {
        public AppFeature(int uniqueIdentifierForYourFeature, string nameOfYourFeature, string catalogueNumber)
        {
            UniqueIdentifierForYourFeature = uniqueIdentifierForYourFeature;
            NameOfYourFeature = nameOfYourFeature;
            CatalogueNumber = catalogueNumber;
            // The three-argument form stores an empty fabrication number rather than null.
            FabricationNumber = string.Empty;
        }

        public AppFeature(
            int uniqueIdentifierForYourFeature,
            string nameOfYourFeature,
            string catalogueNumber,
            string fabricationNumber)
        {
            UniqueIdentifierForYourFeature = uniqueIdentifierForYourFeature;
            NameOfYourFeature = nameOfYourFeature;
            CatalogueNumber = catalogueNumber;
            FabricationNumber = fabricationNumber;
        }

        public int UniqueIdentifierForYourFeature { get; }
        public string NameOfYourFeature { get; set; }
        public string CatalogueNumber { get; set; }
        public string FabricationNumber { get; set; }

        public override bool Equals(object obj)
        {
            return obj is AppFeature k && UniqueIdentifierForYourFeature == k.UniqueIdentifierForYourFeature;
        }

        public bool Equals(AppFeature other)
        {
            return other is not null && UniqueIdentifierForYourFeature == other.UniqueIdentifierForYourFeature;
        }

        public override int GetHashCode()
        {
            return -1663322713 + UniqueIdentifierForYourFeature.GetHashCode();
        }

        public override string ToString()
        {
            return $"id: '{UniqueIdentifierForYourFeature}', name: '{NameOfYourFeature}', Catalogue number:'{CatalogueNumber}'";
        }

        public static bool operator ==(AppFeature feature1, AppFeature feature2)
        {
            // The same instance, or both operands null, counts as equal without reading either
            // identifier.
            if (ReferenceEquals(feature1, feature2))
            {
                return true;
            }

            int? k = feature1?.UniqueIdentifierForYourFeature;
            int? l = feature2?.UniqueIdentifierForYourFeature;
            // A null operand lifts to an int? with no value. Comparing HasValue as well stops null
            // from equalling a feature with id 0: null == feature(0) gives 0 == 0 but false ==
            // true, hence false.
            return k.GetValueOrDefault() == l.GetValueOrDefault() && k.HasValue == l.HasValue;
        }

        public static bool operator !=(AppFeature feature1, AppFeature feature2)
        {
            return !(feature1 == feature2);
        }
    }
}
