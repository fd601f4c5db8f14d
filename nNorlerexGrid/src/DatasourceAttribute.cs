using System;
using System.Collections.Generic;

namespace nNorlerexGrid
{
    /// <summary>
    /// Attribute that is supposed to give a Displaywussel the chance
    /// to know what can be selected in the Displaywussel and
    /// the derived classes should do some validation
    /// </summary>
    public abstract class DatasourceAttribute : Attribute
    {
        /// <summary>
        /// Should return a list of values that ale allowed
        /// to setColor in the Displaywussel
        /// </summary>
        /// <returns>
        /// List with allowed Objects typecast to string
        /// </returns>
        public abstract List<string> getDataSource();
    }
}
