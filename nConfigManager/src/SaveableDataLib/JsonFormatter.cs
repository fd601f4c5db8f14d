/*
 * Writes the public properties of a type (static) or an object (instance) as JSON-like text and
 * reads such text back. Writing goes from SerializeStatic or SerializeObject to addValue for each
 * property, then to addClass for class-typed values, adding one tab per level. Reading strips
 * whitespace and parses the text into a tree of JsonElement nodes. writeToStatic or writeToObject
 * then match child names to properties and set leaves through each property's TypeConverter.
 * TestExtensions wraps both directions with file access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StaticPropertyDescriptor;
using System.ComponentModel;
using System.Globalization;


namespace SaveableDataLib
{
	public static class TestExtensions {
		/// <summary>
		/// FileMode.Create truncates an existing file, so it ends up holding only the new text.
		/// </summary>
		public static void saveStaticPropertys(this Type obj,string filename) {
			using (System.IO.FileStream FS = new System.IO.FileStream(filename, System.IO.FileMode.Create)) {
				System.IO.StreamWriter SW = new System.IO.StreamWriter(FS);
				SW.Write(JsonFormatter.SerializeStatic(obj));
				SW.Flush();
				SW.Close();
			}
		}

		public static void savePropertys(this object obj, string filename) {
			using (System.IO.FileStream FS = new System.IO.FileStream(filename, System.IO.FileMode.Create)) {
				System.IO.StreamWriter SW = new System.IO.StreamWriter(FS);
				SW.Write(JsonFormatter.SerializeObject(obj));
				SW.Flush();
				SW.Close();
			}
		}

		public static void loadStaticPropertys(this Type obj,string filename) {
			// Any exception, such as a missing file or unparsable text, is caught and discarded,
			// and the call returns normally.
			try {
				using (System.IO.FileStream FS = new System.IO.FileStream(filename, System.IO.FileMode.Open)) {
					System.IO.StreamReader SR = new System.IO.StreamReader(FS);
					JsonFormatter.DeserializeStatic(obj, SR.ReadToEnd());
				}
			} catch (Exception ) {

			}
		}
		public static void loadPropertys(this object obj,string filename) {
			try {
				using (System.IO.FileStream FS = new System.IO.FileStream(filename, System.IO.FileMode.Open)) {
					System.IO.StreamReader SR = new System.IO.StreamReader(FS);
					JsonFormatter.DeserializeObject(obj, SR.ReadToEnd());
				}
			} catch (Exception ) {

			}
		}
	}

	public static class JsonFormatter {

		/// <summary>
		/// One parsed node: a leaf has name and value, a nested object has name and Childern, and
		/// the root has no name.
		/// </summary>
		private class JsonElement {
			public string name;
			public string value;
			public List<JsonElement> Childern = new List<JsonElement>();
			/// <summary>
			/// Consumes one node from the front of jsonstring and leaves the rest in it, so callers
			/// loop by passing the same string again. The input must already be free of whitespace.
			/// Example: {"A":"1","S":{"X":"2"}} yields leaf A=1, then S with child X=2, leaving "".
			/// </summary>
			public JsonElement(ref string jsonstring) {
				string innersobject = jsonstring;
				//String check
				if (string.IsNullOrEmpty(jsonstring) || string.IsNullOrWhiteSpace(jsonstring)) {
					return;
				}

				if (innersobject.IndexOf("{") != 0) {
					// Searching for the next quote also steps over a leading comma left by the
					// previous sibling.
					int NameBegin = innersobject.IndexOf("\"") + 1;
					int NameEnd = innersobject.IndexOf("\"", NameBegin);
					innersobject = innersobject.Remove(0, NameBegin);
					name = innersobject.Substring(0, NameEnd - NameBegin);
					innersobject = innersobject.Remove(0, NameEnd-NameBegin+1);//Remove the Name

					// A colon directly followed by a brace marks a nested object; children are
					// read until a closing brace is at the front, and that brace is then dropped.
					if (innersobject.Substring(0, 2) == ":{") {//Begin Array
						innersobject = innersobject.Remove(0,2);
						while (innersobject.Substring(0, 1) != "}") {
							Childern.Add(new JsonElement(ref innersobject));
						}
						jsonstring = innersobject.Remove(0, 1);
					} else {// Normal Value 

						
						int ValueBegin = innersobject.IndexOf("\"") + 1;
						int valueEnd = innersobject.IndexOf("\"", ValueBegin);
						innersobject = innersobject.Remove(0, ValueBegin);
						value = innersobject.Substring(0, valueEnd - ValueBegin);
						jsonstring = innersobject = innersobject.Remove(0, valueEnd - ValueBegin + 1);//Remove the Name
					}
				} else {//Start with {
					innersobject = innersobject.Remove(0,1);//Remove if Start
					while(innersobject.Length > 1) {
						Childern.Add(new JsonElement(ref innersobject));
					}
					jsonstring = innersobject.Remove(0,1);//Remove if End

				}

			}
		}



		/// <summary>
		/// Class types other than string go to addClass; everything else is written as "Name":
		/// "value", formatted in the invariant culture so decimals use a dot.
		/// </summary>
		public static string addValue(PropertyInfo pinfo, string tabs, object obj = null) {


			if (pinfo.PropertyType.IsClass && pinfo.PropertyType != typeof(string)) {
				return addClass(pinfo, tabs, obj);
			} else {
				return tabs + "\"" + pinfo.Name + "\": \"" + string.Format(CultureInfo.InvariantCulture, "{0}", pinfo.GetValue(obj)) + "\"";
			}
		}

		/// <summary>
		/// root suppresses the "Name": prefix; a null value is written as the bare word null.
		/// </summary>
		public static string addClass(PropertyInfo pinfo, string tabs, object obj = null, bool root = false) {
			string EnterTabs = "\r\n";
			string temp = tabs;
			if (!root) {
				temp += "\"" + pinfo.Name + "\": ";
			}
			object obj2 = pinfo.GetValue(obj);
			if (obj2 == null) {
				return temp + "null \r\n";
			} else {
				IEnumerable<Attribute> typeConverters = pinfo.GetCustomAttributes().Where(x => x.GetType() == typeof(System.ComponentModel.TypeConverter) || (x.GetType().BaseType == typeof(System.ComponentModel.TypeConverter)));
				if (obj2.GetType() == typeof(string) || typeConverters.Count()>0) {
					return temp + string.Format(CultureInfo.InvariantCulture, "{0}\r\n", obj2);
				} else {
					temp += EnterTabs + tabs + "{" + EnterTabs;
					PropertyInfo[] properties;
					// With no owner object (a top-level static property), only public instance
					// properties of the value are listed; otherwise GetProperties() also returns
					// public static ones.
					if (obj == null) {
						properties = obj2.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
					} else {
						properties = obj2.GetType().GetProperties();
					}
					foreach (var item in properties) {
						temp += addValue(item, tabs + "\t", obj2);
						// The separator goes between items only; after the last item comes a line
						// break and then the closing brace.
						if (item != properties.Last()) {
							temp += ",";
							temp += EnterTabs;
						} else {
							temp += EnterTabs;
						}
					}
					temp += tabs + "}";
					return temp;

				}
			}

		}

		public static string SerializeStatic<T>() {
			string data = string.Empty;
			data += "{\r\n";
			PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Static | BindingFlags.Public);
			foreach (var item in properties) {
				data += addValue(item, "\t");
				if (item != properties.Last()) {
					data += ",\r\n";
				} else {
					data += "\r\n";
				}
			}
			data += "}\r\n";
			return data;
		}

		public static string SerializeStatic(Type T) {
			string data = string.Empty;
			data += "{\r\n";
			PropertyInfo[] properties = T.GetProperties(BindingFlags.Static | BindingFlags.Public);
			foreach (var item in properties) {
				data += addValue(item, "\t");
				if (item != properties.Last()) {
					data += ",\r\n";
				} else {
					data += "\r\n";
				}
			}
			data += "}\r\n";
			return data;
		}

		public static string SerializeObject(object obj) {
			string data = string.Empty;
			data += "{\r\n";
			PropertyInfo[] properties = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (var item in properties) {
				data += addValue(item, "\t", obj);
				if (item != properties.Last()) {
					data += ",\r\n";
				} else {
					data += "\r\n";
				}
			}
			data += "}\r\n";

			return data;
		}

		public static void DeserializeStatic(Type T, string data) {
			// The parser expects no whitespace between tokens, so tabs, CRLF and spaces are
			// removed from the whole text, quoted values included.
			string innersobject = data.Replace("\t", "").Replace("\r\n", "").Replace(" ", "");
			JsonElement JE = new JsonElement(ref innersobject);
			writeToStatic(T, JE);
		}

		public static void DeserializeObject(object obj, string data) {
			string innersobject = data.Replace("\t", "").Replace("\r\n", "").Replace(" ", "");
			JsonElement JE = new JsonElement(ref innersobject);
			writeToObject(ref obj, JE);
		}

		/// <summary>
		/// For each property the component model reports on obj, the first child node with that
		/// name is used, and properties with no node are left as they are. A leaf is converted from
		/// its invariant string by the property's converter, and any conversion or set failure is
		/// ignored. A node without a value recurses into the property's current object.
		/// </summary>
		private static void writeToObject(ref object obj,JsonElement JE) {
			foreach (PropertyDescriptor item in TypeDescriptor.GetProperties(obj)) {
				var SetterJE = JE.Childern.Where(x => x.name == item.Name);
				if (SetterJE.Count() > 0) {
					if (SetterJE.First().value!=null) {
						try {
							var temp = item.Converter.ConvertFromInvariantString(SetterJE.First().value);
							item.SetValue(obj, temp);
						} catch (Exception ) {

						}
					} else {
						object tempobj = item.GetValue(obj);
						writeToObject(ref tempobj, SetterJE.First());
					}

				}
			}
		}

		private static void writeToStatic(Type T,JsonElement JE) {
			// CustomStaticPropertyDescriptor ignores the component argument, which is why null
			// works as the target here.
			foreach (PropertyDescriptor item in StaticPropertyCreator.createStaticPropertys(T.GetProperties(BindingFlags.Static | BindingFlags.Public))) {
				var SetterJE = JE.Childern.Where(x => x.name == item.Name);
				if (SetterJE.Count() > 0) {
					if (SetterJE.First().value != null) {
						try {
							var temp = item.Converter.ConvertFromInvariantString(SetterJE.First().value);
							item.SetValue(null, temp);
						} catch (Exception) {

						}
					} else {
						object tempobj = item.GetValue(null);
						writeToObject(ref tempobj, SetterJE.First());
					}

				}
			}
		}
	}



}
