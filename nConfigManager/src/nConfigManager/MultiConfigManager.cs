/*
 * Keeps one manager per name, each holding a dictionary of named objects that it reads from and
 * writes to a JSON file in DirectoryPath, named after the manager unless Filename is set.
 * getInstance creates a manager on first request through its protected constructor, which loads
 * the file and, if that succeeds, saves it again on process exit. Serialization embeds type names
 * where needed and uses NoAssemblySerializationBinder, so load can rebuild typed values.
 */
using GeneralConstructs;
using Newtonsoft.Json;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;
using System.Linq;

namespace nConfigManager {
    public class MultiConfigManager : MultiSingeltonTemplate<MultiConfigManager> {
        [JsonIgnore]
        public string Filename {
            get {
                return _Filename;
            }
            set {
                _Filename = value;
                // Setting a file name reloads at once, and its contents replace the current
                // entries.
                load();
            }
        }
        public Dictionary<string, object> Configurations { get; set; } = new Dictionary<string, object>();
        public static string DirectoryPath = "";
        [JsonIgnore]private string _Filename = "";
        /// <summary>
        /// Static, so it is shared by every named manager, and any load started while another runs
        /// returns true without reading.
        /// </summary>
        private static bool Loading = false;

        protected MultiConfigManager(string name) {
            myname = name;
            // Automatic saving on exit is registered only when the first load succeeds.
            if (load()) {
                System.AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            }
        }

        protected MultiConfigManager() {
        }

        private void CurrentDomain_ProcessExit(object sender, System.EventArgs e) {
            save();
        }

        public object getConfig(string name) {
            // A missing key and a stored null both come back as null.
            if (Configurations.Keys.Contains(name)) {
                return Configurations[name];
            }
            return null;
        }

        public void setConfig(string name, object value) {
            Configurations[name] = value;
        }

        public static new MultiConfigManager getInstance(string name) {
            if (MultiSingeltonTemplate<MultiConfigManager>._Instance.Keys.Contains(name)) {
                return MultiSingeltonTemplate<MultiConfigManager>._Instance[name];
            }
            // The constructor is protected, so reflection has to look up the non-public one taking
            // the name.
            ConstructorInfo ctor = typeof(MultiConfigManager).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
            MultiSingeltonTemplate<MultiConfigManager>._Instance[name] = (MultiConfigManager)ctor.Invoke(new object[] { name });
            return MultiSingeltonTemplate<MultiConfigManager>._Instance[name];
        }

        /// <summary>
        /// A null value is ignored and leaves any existing entry in place.
        /// </summary>
        private static new void setInstance(string name, MultiConfigManager value) {
            if (value != null) {
                MultiSingeltonTemplate<MultiConfigManager>._Instance[name] = value;
            }
        }
        public bool save() {
            bool ret = false;
            try {
                if (string.IsNullOrEmpty( _Filename)) {
                    // Unlike load, save keeps the default name in _Filename from then on.
                    _Filename = myname + ".JSON";
                }
                string usedFilename = Path.Combine(DirectoryPath, _Filename);
                // Create truncates an existing file, so the whole store is rewritten each time.
                FileStream ss = new FileStream(usedFilename, FileMode.Create);
                StreamWriter sw = new StreamWriter(ss);
                sw.Write(JsonConvert.SerializeObject(this, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, SerializationBinder = new NoAssemblySerializationBinder() }));
                sw.Flush();
                sw.Close();
                ss.Close();
                ret = true;
            }
            catch {
                ret = false;
            }
            return ret;
        }
        public bool load() {
            if (Loading)
                return true;
            Loading = true;
            bool ret = false;
            try {
                string usedFilename = _Filename;
                if (string.IsNullOrEmpty(usedFilename)) {
                    usedFilename = myname + ".JSON";
                }
                usedFilename = Path.Combine(DirectoryPath, usedFilename);
                // OpenOrCreate makes an empty file when none exists, so a first run reads empty
                // text.
                FileStream ss = new FileStream(usedFilename, FileMode.OpenOrCreate);
                StreamReader sr = new StreamReader(ss);
                string configJson = sr.ReadToEnd();
                sr.Close();
                ss.Close();
                // Only the deserialized dictionary is taken over, and no other state of the loaded
                // object is used.
                MultiConfigManager cfgmng = JsonConvert.DeserializeObject<MultiConfigManager>(configJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, SerializationBinder = new NoAssemblySerializationBinder() });
                if (cfgmng != null) {
                    Configurations = cfgmng.Configurations;
                }
                ret = true;
            }
            catch {
                ret = false;
            }
            // The flag is reset after the try block, so a failed load does not block later loads.
            Loading = false;
            return ret;
        }
    }
}
