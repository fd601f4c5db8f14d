using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace StaticPropertyDescriptor {
	public static class StaticPropertyCreator {
		public static PropertyDescriptorCollection createStaticPropertys(PropertyInfo[] Pinfos) {
			List<CustomStaticPropertyDescriptor> pds =
				new List<CustomStaticPropertyDescriptor>();

			foreach (PropertyInfo pi in Pinfos) {
				pds.Add(new CustomStaticPropertyDescriptor(pi));
			}
			PropertyDescriptor[] finalpds = pds.ToArray();
			return new PropertyDescriptorCollection(finalpds);
		}
	}
	public class CustomStaticPropertyDescriptor : PropertyDescriptor {
		private PropertyInfo _Pinfo;

		// The constuctor fills in the Name and Attributes properties.
		public CustomStaticPropertyDescriptor(PropertyInfo Pinfo) :
			base(Pinfo.Name, Pinfo.GetCustomAttributes().ToArray()) {
			_Pinfo = Pinfo;
		}

		// The ComponentType and PropertyType properties are both part of the
		// PropertyDescriptor base class.
		public override Type ComponentType {
			get {
				return _Pinfo.DeclaringType;
			}
		}

		public override bool IsReadOnly {
			get {
				return !_Pinfo.CanWrite;
			}
		}

		public override Type PropertyType {
			get {
				return _Pinfo.PropertyType;
			}
		}

		// The CanResetValue method takes an object that has this property
		// and returns true if you can set the property back to its default
		// value. We're not supporting default values, so return false.
		public override bool CanResetValue(object component) {
			return false;
		}

		// The GetValue method takes an instance of the object with this
		// property and returns the value of the property.
		public override object GetValue(object component) {
			return _Pinfo.GetValue(null);
		}

		// The ResetValue method takes an object with this property and
		// resets the value to its default. We're not supporting default
		// values, so we do nothing.
		public override void ResetValue(object component) {
		}

		// The SetValue method takes an instance of the object that has
		// this property and a new value to set the property to.
		public override void SetValue(object component, object value) {
			_Pinfo.SetValue(null, value);
		}

		// The ShouldSerializeValue method takes an instance of an object
		// and returns true if the value of the property on that object
		// should be persisted. This provides the ability to have default
		// values, but have them be persisted because they've changed at
		// some point. We're not supporting default values, so this just
		// returns false.
		public override bool ShouldSerializeValue(object component) {
			return false;
		}
	}
}
