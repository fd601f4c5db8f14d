using System;
using System.Reflection;
using System.Windows.Media;
using System.Collections.Generic;

namespace nCommonInterfaces
{ 
    /// <summary>
    /// Serializable class for curve information during analysis
    /// </summary>
    [System.Serializable]
	public class iCurvev1 
    {
        /// <summary>
        /// Null until assigned; keys are unique, so a repeated x value overwrites the earlier
        /// point.
        /// </summary>
        private Dictionary<double, object> _CurvePoints;

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }
        private string _DisplayName;

        /// <summary>
        /// This field is not kept by binary serialization, so VariableName is null after
        /// deserializing.
        /// </summary>
        [NonSerialized()]
        private string _VariableName;

        /// <summary>
        /// Internal name of the curve (variable name from the oberon sources)
        /// </summary>
        public string VariableName
        {
            get { return this._VariableName; }
            set { this._VariableName = value; }
        }

        private TypeCode _CurveType;

        public TypeCode CurveType
        {
			get { return this._CurveType; }
			set { this._CurveType = value; }
		}

        private string _CurveUnitType;

        public string CurveUnitType
        {
            get { return this._CurveUnitType; }
            set { this._CurveUnitType = value; }
        }

        private string _CurveUnit;

        /// <summary>
        /// Display string of the unit
        /// </summary>
        public string CurveUnit
        {
            get { return this._CurveUnit; }
            set { this._CurveUnit = value; }
        }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private Tuple<double, double> _Limits;

        /// <summary>
        /// Limits for display of the curve
        /// </summary>
        public Tuple<double, double> Limits
        {
            get { return this._Limits; }
            set { this._Limits = value; }
        }

        public Tuple<byte, byte, byte, byte> _Stroke;

        /// <summary>
        /// Display color of the curve
        /// </summary>
        public Color CStroke
        {
            // Throws a NullReferenceException while _Stroke is unset, because no default colour is
            // assigned. The tuple holds the channels in A, R, G, B order.
            get { return Color.FromArgb(_Stroke.Item1, _Stroke.Item2, _Stroke.Item3, _Stroke.Item4); }
            // Stores the colour as plain bytes. Opaque red (255, 255, 0, 0) becomes the tuple
            // (255, 255, 0, 0).
            set { this._Stroke= new Tuple<byte, byte, byte, byte>(value.A, value.R, value.G, value.B); }
        }

        private int _CurveID;

        public int CurveID
        {
            get { return this._CurveID; }
            set { this._CurveID = value; }
        }

        private int _userLevel;

        public int UserLevel
        {
            get { return _userLevel; }
            set { _userLevel = value; }
        }

        public Dictionary<double, object> CurvePoints
        {
            get { return this._CurvePoints; }
            set { this._CurvePoints = value; }
        }

        /// <summary>
        /// Protected, so curves are created through derived types or CreateClone.
        /// </summary>
        protected iCurvev1() { }


        /// <summary>
        /// This is a shallow copy. Reference fields such as CurvePoints, Limits and _Stroke are
        /// shared with the clone, not duplicated.
        /// </summary>
        public iCurvev1 CreateClone()
        {
            iCurvev1 ret = new iCurvev1();
            foreach (FieldInfo f in ret.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy))
            {
                // Values are read from this instance's iCurvev1 fields, whatever its runtime type.
                f.SetValue(ret, f.GetValue(this));
            }
            return ret;
        }

        /// <summary>
        /// Copies every field of this runtime type and its base types into target, sharing references. Target
        /// must have a compatible type, or FieldInfo.SetValue throws.
        /// </summary>
        public void SetValues(iCurvev1 target)
        {
            for (Type t = this.GetType(); t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                f.SetValue(target, f.GetValue(this));
            }
        }


	}
}
