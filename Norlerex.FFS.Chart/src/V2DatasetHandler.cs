/*
 * Stores and loads a chart's dataset as a single file entry tagged ID_Dataset. WriteDataset
 * serializes any object to indented JSON and hands the string to a FileEntry for encoding and
 * writing. ReadDatasetInformations finds the whitelisted entry and returns its string payload.
 * Both build their FileEntry from the same pair of mapping delegates, which link ID_Dataset and
 * string in both directions. ParseRecursive walks a parsed JSON token tree.
 */
using System;
using System.IO;
using System.Linq;
using nCommonInterfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using nNorlerexFileEntryLib;
using System.IO.Compression;
using System.Collections.Concurrent;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Handles the Dataset Part of the Chart File
    /// </summary>
    public class V2DatasetHandler
    {
        /// <summary>
        /// Read the Dataset Informations
        /// </summary>
        public static string ReadDatasetInformations(BinaryReader br)
        {
            try
            {
                // The delegates map ID_Dataset to string and map every type back to ID_Dataset, so
                // the entry's payload is read as a string.
                var FE = new FileEntry(ToType, ToTypeIdDataset);
                // The returned value is used as an absolute offset from the start of the stream,
                // which leaves the reader there for the next read.
                var size = FE.readWhitelistFrom(br, DatasetWhitelistFun);

                // Go to Position, read this Whitelisted entry
                br.BaseStream.Seek(size, SeekOrigin.Begin);

                // A payload that is not a string makes this cast throw, and the catch turns that
                // into null.
                return (string)FE.getEntryObject();
            }
            catch (Exception)
            {
                // Any exception in the lookup, seek or cast reaches the caller as null rather than
                // as a throw.
                return null;
            }
        }

        // recursive read everything
        internal static void ParseRecursive(object elem, JEnumerable<JToken> list)
        {
            foreach (var child in list)
            {
                // When there is more than one sibling, each child's children are walked directly;
                // only a lone token is dispatched on its type.
                if (list.Count() > 1)
                {
                    ParseRecursive(child, child.Children());
                }
                else
                {
                    switch (child.Type)
                    {
                        case JTokenType.Object:
                        case JTokenType.Property:
                        case JTokenType.Array:
                            {
                                // For a lone container, the enclosing property's name, or an empty
                                // string, is taken before descending into it.
                                var name = elem is JProperty ? ((JProperty)elem).Name : "";
                                ParseRecursive(child, child.Children());
                                continue;
                            }

                        case JTokenType.Float:
                            {
                                var name = elem is JProperty ? ((JProperty)elem).Name : "";
                                var val = child.Value<float>();
                                continue;
                            }
                        case JTokenType.Boolean:
                            {
                                var name = elem is JProperty ? ((JProperty)elem).Name : "";
                                var val = child.Value<float>();
                                continue;
                            }
                        case JTokenType.String:
                            {
                                var name = elem is JProperty ? ((JProperty)elem).Name : "";
                                var val = child.Value<string>();
                                continue;
                            }

                    }

                }


            }
        }

        /// <summary>
        /// Writes The Datasets (Statistics) to the Writer
        /// </summary>
        public static bool WriteDataset(BinaryWriter bw, object data, CompressionLevel comp = CompressionLevel.NoCompression)
        {
            var FE = new FileEntry(ToType, ToTypeIdDataset);

            // Serialize Json
            JsonSerializerSettings st = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = TypeNameHandling.None
            };
            // TypeNameHandling.None keeps type metadata out of the JSON, so the stored text holds
            // only the object's data.
            string js = JsonConvert.SerializeObject(data, st);


            // Get as String -> Encode and all the other stuff
            FE.GetEntryData(IdentifierDefinitions.ID_Dataset, js, comp);
            // Serialization and write exceptions are not caught, so a returned true means both
            // finished.
            FE.writeTo(bw);

            // Done
            return true;
        }

        // Whitelist of possible FileEntryIDs
        private static bool DatasetWhitelistFun(uint nr)
        {
            switch (nr)
            {
                // Only the dataset identifier is accepted by the whitelist.
                case IdentifierDefinitions.ID_Dataset:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The type argument is ignored, so every entry written through this FileEntry is tagged
        /// ID_Dataset.
        /// </summary>
        private static uint ToTypeIdDataset(System.Type t)
        {
            return IdentifierDefinitions.ID_Dataset;
        }

        private static Type ToType(uint nr)
        {
            switch (nr)
            {
                case IdentifierDefinitions.ID_Dataset:
                    return typeof(string);
                // Any identifier other than ID_Dataset yields null, so no type is known for it.
                default:
                    return null;
            }
        }
    }
}
