using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using nCommonInterfaces;
using nNorlerexFileEntryLib;
using System.IO.Compression;
using System.Collections.Concurrent;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Handles the Process Information Part of the Chart File
    /// </summary>
    public class V2ProcessInfoHandler
    {
        /// <summary>
        /// Writes the Process Information of the Chart
        /// </summary>
        public static bool WriteProcessInformations(BinaryWriter bw, iADFSFileInfo fileInfo, CompressionLevel comp = CompressionLevel.NoCompression)
        {
            // Get as String -> Encode and all the other stuff
            var FE = new FileEntry(ToType, ToTypeIdProcessInfo);
            // ID 30 must match ProcessTypeWhitelistFun and ToType so that ReadProcessInformations
            // finds this entry.
            FE.GetEntryData(IdentifierDefinitions.ID_ProcessInfo, fileInfo, comp);

            FE.writeTo(bw);

            // Done
            return true;
        }

        /// <summary>
        /// Writes the Process Stepnames to File
        /// </summary>
        public static bool WriteProcessStepNames(BinaryWriter bw,
            Dictionary<byte, string> names, CompressionLevel comp = CompressionLevel.NoCompression)
        {
            // Get as String -> Encode and all the other stuff
            var FE = new FileEntry(ToType, ToTypeIdProcessNames);

            // The dictionary is wrapped so the entry is stored under the iProcessStepsDefinitions
            // type that ToType returns for ID 5.
            var stepDefinitions = new iProcessStepsDefinitions
            {
                Definitions = names
            };

            // ID 5 must match ProcessStepNamesWhitelistFun and ToType so that ReadProcessStepNames
            // finds this entry.
            FE.GetEntryData(IdentifierDefinitions.ID_ProcessStepNames, stepDefinitions, comp);

            FE.writeTo(bw);

            // Done
            return true;
        }

        /// <summary>
        /// Reads the Process Stepnames from File
        /// </summary>
        public static Dictionary<byte, string> ReadProcessStepNames(BinaryReader br)
        {
            try
            {
                var FE = new FileEntry(ToType, ToTypeIdProcessNames);
                // The returned value is used as an absolute stream position to seek to after the
                // whitelisted entry is found.
                var size = FE.readWhitelistFrom(br, ProcessStepNamesWhitelistFun);

                // Go to Position, read this Whitelisted entry
                br.BaseStream.Seek(size, SeekOrigin.Begin);

                // An entry of another type gives null through the as cast instead of throwing.
                var info = FE.getEntryObject() as iProcessStepsDefinitions;
                if (info != null)
                    return info.Definitions;


                return null;
            }
            catch (Exception)
            {
                // Any failure while reading yields null, so callers cannot tell a missing entry
                // from a broken one.
                return null;
            }
        }

        /// <summary>
        /// Reads the Process Informations
        /// </summary>
        public static iADFSFileInfo ReadProcessInformations(BinaryReader br)
        {
            try
            {
                var FE = new FileEntry(ToType, ToTypeIdProcessInfo);
                var size = FE.readWhitelistFrom(br, ProcessTypeWhitelistFun);

                // Go to Position, read this Whitelisted entry
                br.BaseStream.Seek(size, SeekOrigin.Begin);

                // A non-matching entry object gives null instead of an exception.
                return FE.getEntryObject() as iADFSFileInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Whitelist of possible FileEntryIDs
        private static bool ProcessStepNamesWhitelistFun(uint nr)
        {
            switch (nr)
            {
                case IdentifierDefinitions.ID_ProcessStepNames:
                    return true;

                default:
                    return false;
            }
        }

        private static bool ProcessTypeWhitelistFun(uint nr)
        {
            switch (nr)
            {
                case IdentifierDefinitions.ID_ProcessInfo:
                    return true;

                default:
                    return false;
            }
        }

        private static uint ToTypeIdProcessInfo(System.Type t)
        {
            // Every type maps to 30; a separate mapping per section keeps process info and step
            // names under different IDs.
            return IdentifierDefinitions.ID_ProcessInfo;
        }

        private static uint ToTypeIdProcessNames(System.Type t)
        {
            // Every type maps to 5, the step names ID.
            return IdentifierDefinitions.ID_ProcessStepNames;
        }

        private static System.Type ToType(uint nr)
        {
            // One mapping serves both sections, so the IDs 30 and 5 must stay distinct.
            switch (nr)
            {
                case IdentifierDefinitions.ID_ProcessInfo:
                    return typeof(iADFSFileInfo);
                case IdentifierDefinitions.ID_ProcessStepNames:
                    return typeof(iProcessStepsDefinitions);
                default:
                    return null;
            }
        }
    }
}
