/*
 * Holds metadata describing a data file, such as dataset, file version, machine, process type and
 * serial numbers. Every property setter stores its backing field and then raises PropertyChanged.
 * DeepClone builds an independent copy through a JSON round trip. CopyValuesFrom merges fields
 * from another object in place and raises no notifications.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Norlerex.FFS.Chart
{
	[Serializable]
	public class ADFSFileInfo : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private string coding = string.Empty;

		private DateTime creationtime;

		private string datasetname = string.Empty;

		private string datasetnr = string.Empty;

		private string filename = string.Empty;

		private short fileversion;

		private string machinename = string.Empty;

		/// <summary>
		/// Starts at uint.MaxValue, the largest uint, rather than 0, until a value is set.
		/// </summary>
		private uint processtype = 4294967295u;

		private string serialnumberHead = string.Empty;

		private string serialnumberDpu = string.Empty;

		[DisplayNameLocalized("@TEXT_Kodierung")]
		public string Coding
		{
			get
			{
				return coding;
			}
			set
			{
				coding = value;
				OnPropertyChanged("Coding");
			}
		}

		[DisplayNameLocalized("@TEXT_CreationDateTime")]
		public DateTime CreationDateTime
		{
			get
			{
				return creationtime;
			}
			set
			{
				creationtime = value;
				OnPropertyChanged("CreationDateTime");
			}
		}

		[DisplayNameLocalized("@TEXT_DatasetName")]
		public string DatasetName
		{
			get
			{
				return datasetname;
			}
			set
			{
				datasetname = value;
				OnPropertyChanged("DatasetName");
			}
		}

		[DisplayNameLocalized("@TEXT_DatasetNr")]
		public string DatasetNr
		{
			get
			{
				return datasetnr;
			}
			set
			{
				datasetnr = value;
				OnPropertyChanged("DatasetNr");
			}
		}

		[DisplayNameLocalized("@TEXT_ORIGINAL_FILENAME")]
		public string FileName
		{
			get
			{
				return filename;
			}
			set
			{
				filename = value;
				OnPropertyChanged("FileName");
			}
		}

		[DisplayNameLocalized("@TEXT_FileVersion")]
		public short FileVersion
		{
			get
			{
				return fileversion;
			}
			set
			{
				fileversion = value;
				OnPropertyChanged("FileVersion");
			}
		}

		[DisplayNameLocalized("@TEXT_MachineName")]
		public string MachineName
		{
			get
			{
				return machinename;
			}
			set
			{
				machinename = value;
				OnPropertyChanged("MachineName");
			}
		}

		[DisplayNameLocalized("@TEXT_ProcessType")]
		public uint ProcessType
		{
			get
			{
				return processtype;
			}
			set
			{
				processtype = value;
				OnPropertyChanged("ProcessType");
			}
		}

		[DisplayNameLocalized("@TEXT_FABIKATIONSNUMMER DPU")]
		public string SerialNumber_DPU
		{
			get
			{
				return serialnumberDpu;
			}
			set
			{
				serialnumberDpu = value;
				OnPropertyChanged("SerialNumber_DPU");
			}
		}

		[DisplayNameLocalized("@TEXT_FABIKATIONSNUMMER @TEXT_SCREWDRIVER")]
		public string SerialNumber_Head
		{
			get
			{
				return serialnumberHead;
			}
			set
			{
				serialnumberHead = value;
				OnPropertyChanged("SerialNumber_Head");
			}
		}

		/// <summary>
		/// Reads the event into a local first, so a handler removed on another thread between the
		/// null check and the call cannot cause a NullReferenceException. The setters pass their
		/// names explicitly rather than relying on CallerMemberName.
		/// </summary>
		private void OnPropertyChanged([CallerMemberName] string propname = "")
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propname));
			}
		}

		/// <summary>
		/// Serializes obj to JSON text and reads it back, giving a new instance that holds the
		/// serialized property values; a null obj comes back as null.
		/// </summary>
		public static ADFSFileInfo DeepClone(ADFSFileInfo obj)
		{
			return JsonConvert.DeserializeObject<ADFSFileInfo>(JsonConvert.SerializeObject(obj));
		}

		/// <summary>
		/// Copies fields by name through reflection and bypasses the setters, so no PropertyChanged
		/// is raised. other may be of any type; only its fields with matching names are read.
		/// </summary>
		public void CopyValuesFrom(object other)
		{
			FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo fieldInfo = fields[i];
				FieldInfo field = other.GetType().GetField(fieldInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
				// Skips delegate-typed fields, so this object's PropertyChanged subscribers are
				// not replaced by those of other.
				if (!(field == null) && !typeof(Delegate).IsAssignableFrom(fieldInfo.FieldType))
				{
					object value = field.GetValue(other);
					// Null or empty strings keep the current value, but any non-null value
					// overwrites it. A value type is never null, so a FileVersion of 0 in other
					// replaces, say, 3 here.
					if (value is string)
					{
						string text = value as string;
						if (!string.IsNullOrEmpty(text))
						{
							fieldInfo.SetValue(this, text);
						}
					}
					else if (value != null)
					{
						fieldInfo.SetValue(this, value);
					}
				}
			}
		}
	}
}
