/*
 * Base classes for singleton-style types: SingletonTemplate<T> lazily creates one T on first read
 * of Instance, even through a non-public constructor, and MultiSingeltonTemplate<T> holds a static
 * string-keyed dictionary; each closed generic type gets its own static fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace GeneralConstructs {
	public abstract class MultiSingeltonTemplate<T> where T : class {
		[JsonIgnore]
		protected static Dictionary<string, T> _Instance = new Dictionary<String, T>();
		protected string myname;

		protected MultiSingeltonTemplate() {

		}
	}

	public abstract class SingletonTemplate<T> where T : class {


		[JsonIgnore]
		private static T _Instance;

		public static T Instance {
			get {
				if (_Instance == null) {
					_Instance = Activator.CreateInstance(typeof(T), true) as T;
				}
				return _Instance;
			}

			protected set {
				if (value == null) {
					// Assigning null replaces the instance with a fresh one rather than clearing
					// it.
					_Instance = Activator.CreateInstance(typeof(T), true) as T;
				} else {
					_Instance = value;
				}

			}
		}

		protected SingletonTemplate() {
		}
	}
}
