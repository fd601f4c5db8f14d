namespace Norlerex.DCON.Server.Infrastructure
{
    using System;
    using System.IO;
    using Newtonsoft.Json;

    public abstract class ApplicationSettingsBase
    {
        /// <summary>
        /// Set only by Load. Save does nothing until Load has run with a non-empty name.
        /// </summary>
        public static string Filename { get; private set; }

        /// <summary>
        /// With TypeNameHandling.All, $type metadata is written for every object. Load deserializes
        /// without these settings.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
        };

        public void Save()
        {
            if (!string.IsNullOrEmpty(Filename))
            {
                this.Save(Filename);
            }
        }

        /// <summary>
        /// Creates the folder if it is missing and overwrites the file. Every exception is
        /// swallowed, so a failed save leaves no trace.
        /// </summary>
        private void Save(string fileName)
        {
            try
            {
                var file = new FileInfo(fileName);
                if (file.Directory != null && !file.Directory.Exists)
                {
                    Directory.CreateDirectory(file.Directory.FullName);
                }

                using (var sw = file.CreateText())
                {
                    sw.Write(JsonConvert.SerializeObject(this, Formatting.Indented, SerializerSettings));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Loads the ApplicationSettings from a JSON file and returns an ApplicationSettings object if one exists, otherwise returns
        /// a new ApplicationSettings object that does not exist in a JSON file yet
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ApplicationSettings Load(string fileName)
        {
            // Stored even when the file does not exist, so the first Save creates it.
            Filename = fileName;

            // New User will not have settings so we will need to initialize it
            if (!File.Exists(fileName))
            {
                return (ApplicationSettings)Activator.CreateInstance(typeof(ApplicationSettings));
            }

            // Opening happens outside the try, so a missing permission or a locked file throws to
            // the caller. A read failure or malformed JSON only falls back to defaults.
            using (var fileStream = new FileStream(fileName, FileMode.Open))
            {
                using (var reader = new StreamReader(fileStream))
                {
                    if (fileStream.CanRead)
                    {
                        try
                        {
                            var json = reader.ReadToEnd();
                            return JsonConvert.DeserializeObject<ApplicationSettings>(json)
                                ?? (ApplicationSettings)Activator.CreateInstance(typeof(ApplicationSettings));
                        }
                        catch (Exception e)
                        {
                            return (ApplicationSettings)Activator.CreateInstance(typeof(ApplicationSettings));
                        }
                    }
                }
            }

            return (ApplicationSettings)Activator.CreateInstance(typeof(ApplicationSettings));
        }

        /// <summary>
        /// Creates a new instance of a setting object that can be saved to json
        /// </summary>
        protected ApplicationSettingsBase()
        {
        }
    }
}
