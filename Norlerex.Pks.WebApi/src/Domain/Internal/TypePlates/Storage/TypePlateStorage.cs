/*
 * Loads the type plate from a TypePlate.json file on first use and keeps it in memory. Later reads
 * return the same object. Save serializes with the shared converter options, overwrites the file
 * and replaces the cached object.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Services.Infrastructure.JsonConverters;

namespace Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage
{
    public sealed class TypePlateStorage
    {
        private TypePlate TypePlate;

        private const string TypePlateJsonFile = "TypePlate.json";

        public TypePlate Get()
        {
            // The cached instance is returned as is, so a caller that mutates it changes what
            // every later Get sees.
            if (TypePlate != null) return TypePlate;

            var path = PathToTypePlate();
            // A missing file yields a default plate that is cached but not written to disk, so the
            // file appears only after the first Save.
            if (!File.Exists(path))
            {
                TypePlate = new TypePlate();

                // On Windows the default is filled with serial "1234" and all three axes enabled;
                // on other platforms it keeps the TypePlate defaults.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    TypePlate.SerialNumber = "1234";
                    TypePlate.UseX = true;
                    TypePlate.UseY = true;
                    TypePlate.UseZ = true;
                }

                return TypePlate;
            }

            var typePlateJson = File.ReadAllText(path);

            // An empty file is treated like a fresh plate instead of being passed to the
            // deserializer.
            if (!string.IsNullOrEmpty(typePlateJson))
            {
                TypePlate = JsonSerializer.Deserialize<TypePlate>(typePlateJson, JsonConverterProvider.JsonSerializerOptions);
            }
            else
            {
                TypePlate = new TypePlate();
            }

            return TypePlate;
        }

        public void Save(TypePlate typePlate)
        {
            var json = JsonSerializer.Serialize(typePlate, JsonConverterProvider.JsonSerializerOptions);
            File.WriteAllText(PathToTypePlate(), json);
            // The passed reference itself becomes the cache, with no copy made.
            TypePlate = typePlate;
        }

        private static string PathToTypePlate()
        {
            // The directory comes from FileAccessWrapper; the file name is appended with
            // Path.Combine.
            var path = FileAccessWrapper.GetExistingDirectoryPathFor("");
            return Path.Combine(path, TypePlateJsonFile);
        }
    }
}
