using System;
using System.Collections.Generic;
using nCommonInterfaces;

namespace Norlerex.FFS
{
    /// <summary>
    /// Definiert eine Zuordnung von eindeutigen Daten-Instanz-Kennung und die entsprechende FFS-Objektklasse
    /// </summary>
    public class DataTypeDefinition
    {
        /// <summary>
        /// Pairs an entry ID from the result file with the interface type its object is read as.
        /// </summary>
        public DataTypeDefinition(uint id, Type t)
        {
            this.ID = id;
            this.Type = t;
        }

        /// <summary>
        /// Liefert die Daten-Instanz-Kennung
        /// </summary>
        public uint ID { get; private set; }

        /// <summary>
        /// Liefert die Objektklasse
        /// </summary>
        public Type Type { get; private set; }
    }

    /// <summary>
    /// Globale Festlegung der ID's
    /// </summary>
    public class IdentifierDefinitions
    {
        /// <summary>
        /// ID iProcessStepsDefinitions
        /// </summary>
        public const UInt32 ID_ProcessStepNames = 5;

        /// <summary>
        /// ID iProcessStepStates
        /// </summary>
        public const UInt32 ID_ProcessStepStates = 6;

        /// <summary>
        /// ID iADFSFileInfo
        /// </summary>
        public const UInt32 ID_ProcessInfo = 30;

        /// <summary>
        /// ID iFinalValue
        /// </summary>
        public const UInt32 ID_FinalValue = 31;

        /// <summary>
        /// ID iCurvev1
        /// </summary>
        public const UInt32 ID_Curve = 101;

        /// <summary>
        /// ID iDatasetTransportationType
        /// </summary>
        public const UInt32 ID_Dataset = 201;
        /// <summary>
        /// Software Version Info
        /// ID iAdfsSoftwareVersionInfo
        /// </summary>
        public const UInt32 ID_SoftwareVersion = 301;

        /// <summary>
        /// Liste der Objektklassen und den zugehörigen Identifiern
        /// </summary>
        public static readonly List<DataTypeDefinition> KnownTypes = new List<DataTypeDefinition>()
        {
            new DataTypeDefinition(ID_ProcessStepNames, typeof(iProcessStepsDefinitions)),
            new DataTypeDefinition(ID_ProcessStepStates, typeof(iProcessStepStates)),
            new DataTypeDefinition(ID_ProcessInfo, typeof(iADFSFileInfo)),
            new DataTypeDefinition(ID_FinalValue, typeof(iFinalValue)),
            new DataTypeDefinition(ID_Curve, typeof(iCurvev1)),
            new DataTypeDefinition(ID_Dataset, typeof(iDatasetTransportationType)),
             new DataTypeDefinition(ID_SoftwareVersion, typeof(iAdfsSoftwareVersionInfo)),
        };
    }
}
