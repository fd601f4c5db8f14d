using System;

namespace nNorlerexGrid
{
    /// <summary>
    /// Abstract class to give the user the
    /// chance to add any validator to the DisplayWussel
    /// but it is just informativ at the moment
    /// </summary>
    public abstract class CheckLimitsAttribute : Attribute
    {
        /// <summary>
        /// Should return the maximum of the value
        /// </summary>
        /// <returns>
        /// Max_value
        /// </returns>
        public abstract object getMax();

        /// <summary>
        /// Should return the minimum of the value
        /// </summary>
        /// <returns>
        /// Min_value
        /// </returns>
        public abstract object getMin();

        /// <summary>
        /// Should return true if the value is okej otherwise false and a failiure given
        /// </summary>
        /// <param name="value">
        /// The value that should be checked (checked value range also depends on the attribute)
        /// </param>
        /// <returns>
        /// Tuple with
        /// 0 means everything okej
        /// 1 means Warnung
        /// 2 means Error
        /// the other value is a error code
        /// 0 - means okej
        /// more than 0 means UserSpecific
        /// the string is the Usermassage to the exception
        /// </returns>
        public abstract Tuple<int, string> check(object value);
    }
}
