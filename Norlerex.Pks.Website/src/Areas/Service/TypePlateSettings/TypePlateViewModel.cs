/*
 * Carries the type plate's serial number and three per-axis use flags between the plate model and
 * the settings form, copying the four values one to one in both directions. PossibleErrors holds
 * translated warning texts added by the controller and is not part of either conversion.
 */
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Service.TypePlateSettings
{
    public class TypePlateViewModel
    {
        public List<string> PossibleErrors = new List<string>();

        public TypePlateViewModel()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor before copying, and it reads the model directly,
        /// so a null model throws.
        /// </summary>
        public TypePlateViewModel(TypePlate model) : this()
        {
            SerialNumber = model.SerialNumber;
            UseZ = model.UseZ;
            UseX = model.UseX;
            UseY = model.UseY;
        }

        [LocalizedDisplayName("TypePlateSerialNumber")]
        public string SerialNumber { get; set; }

        [LocalizedDisplayName("TypePlateZ")]
        public bool UseZ { get; set; }

        [LocalizedDisplayName("TypePlateX")]
        public bool UseX { get; set; }

        [LocalizedDisplayName("TypePlateY")]
        public bool UseY { get; set; }

        public TypePlate ToModel()
        {
            return new TypePlate
            {
                SerialNumber = SerialNumber,
                UseZ = UseZ,
                UseX = UseX,
                UseY = UseY
            };
        }
    }
}
