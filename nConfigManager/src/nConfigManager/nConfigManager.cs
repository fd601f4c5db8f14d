/*
 * Keeps named configuration objects in one process-wide dictionary and persists it as indented
 * Json.NET text with full type names, using StandardConfig.JSON when no filename is set.
 * ConfigManager loads the file in its constructor and, when that load succeeds, saves again on
 * process exit. ConfigData<T> is a typed view of one named entry and creates a default T on first
 * access.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace nConfigManager {
	[JsonObject(ItemTypeNameHandling = TypeNameHandling.All)]
	public sealed class ConfigData<T> where T : class {
		string confName;
		public T Instance {
			get {
				if (!string.IsNullOrEmpty(confName)) {
					return checkInstance();
				} else {
					return default(T);
				}

			}
			set {
				if (!string.IsNullOrEmpty(confName)) {

					ConfigManager.Instance.Configurations[confName] = value;
				} else {
					throw new Exception("missing parameter");
				}

			}
		}

		private T checkInstance() {
			if (ConfigManager.Instance.Configurations.ContainsKey(confName)) {
				return (T)(dynamic)ConfigManager.Instance.Configurations[confName];

			} else {
				// A missing entry is created with T's public parameterless constructor and stored,
				// so it is written on the next save.
				ConfigManager.Instance.Configurations[confName] = Activator.CreateInstance(typeof(T));
				return (T)(dynamic)ConfigManager.Instance.Configurations[confName];
			}
		}

		public ConfigData(string dataName) {
			confName = dataName;
			// Touching Instance here registers the entry as soon as the handle is made.
			_ = Instance;
		}

	}

	[JsonObject(ItemTypeNameHandling = TypeNameHandling.All)]
	public class ConfigManager : GeneralConstructs.SingletonTemplate<ConfigManager> {
		/// <summary>
		/// Shared by all instances; while a load is running, nested load calls return true at once
		/// without reading.
		/// </summary>
		private static bool Loading;
		[JsonIgnore]
		public string Filename {

			get {
				return _Filename;
			}
			set {
				_Filename = value;
				// Setting a filename reloads from that file right away, replacing the current
				// entries if the file holds a manager.
				load();
			}
		}
		[JsonIgnore]
		private string _Filename = "StandardConfig.JSON";
		public Dictionary<string, object> Configurations { get; set; } = new Dictionary<string, object>();

		protected ConfigManager() : base() {
			if (load()) {
				AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
			}

		}

		private void CurrentDomain_ProcessExit(object sender, EventArgs e) {
			save();
		}

		public bool save() {
			bool ret = false;
			try {
				if (string.IsNullOrEmpty(_Filename)) {
					_Filename = "StandardConfig.JSON";
				}
				using (FileStream FS = new FileStream(_Filename, FileMode.Create)) {
					using (StreamWriter SW = new StreamWriter(FS)) {
						SW.Write(JsonConvert.SerializeObject(this, Formatting.Indented, new JsonSerializerSettings() {
							TypeNameHandling = TypeNameHandling.All,
							SerializationBinder = new NoAssemblySerializationBinder()
						}));
						SW.Flush();
						SW.Close();
						ret = true;
					}
				}
			} catch {
				ret = false;
			}

			return ret;
		}

		public bool load() {
			if (!Loading) {
				Loading = true;
				bool ret = false;
				try {

					string usedname = _Filename;
					if (string.IsNullOrEmpty(usedname)) {
						usedname = "StandardConfig.JSON";
					}
					// OpenOrCreate makes an empty file when none exists; empty text deserializes
					// to null, so the current entries stay and load still reports success.
					using (FileStream FS = new FileStream(usedname, FileMode.OpenOrCreate)) {
						using (StreamReader SR = new StreamReader(FS)) {
							var configJson = SR.ReadToEnd();

							var cfgmng = JsonConvert.DeserializeObject<ConfigManager>(configJson, new JsonSerializerSettings() {
								TypeNameHandling = TypeNameHandling.All,
								SerializationBinder = new NoAssemblySerializationBinder()
							});
							if (cfgmng != null) {
								Configurations = cfgmng.Configurations;
							}
							ret = true;
						}
					}
				} catch {
					ret = false;
				}
				Loading = false;
				return ret;
			} else {
				return true;
			}
		}
	}
}
