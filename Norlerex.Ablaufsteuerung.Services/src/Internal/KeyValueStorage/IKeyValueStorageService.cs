using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.KeyValueStorage.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.KeyValueStorage {
	/// <summary>
	/// Access to the key value storage
	/// </summary>
	public interface IKeyValueStorageService {
		/// <summary>
		/// Gets the value from a given key
		/// </summary>
		/// <param name="key">The key that we want to read</param>
		/// <returns>The value</returns>
		Task<string> GetValueFromKey( string key );

		/// <summary>
		/// Set a keyvalue pair 
		/// </summary>
		/// <param name="info">The keyvalue pair</param>
		Task CreateOrUpdateKey( KeyValue info );
		}
	}
