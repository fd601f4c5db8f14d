using System;
using System.Linq;

namespace Norlerex.Base
{
    /// <summary>
    /// Abstract class to give the user the 
    /// chance to hide Properties of the Grid likr e.g. Userlevel is to low 
    /// </summary>
    public abstract class CustomVisibleAttribute : Attribute
    {
        /// <summary>
        /// each class that inherits from this object has to implement this method
        /// </summary>
        /// <returns>
        /// true if the gridcell should be visible otherwise false
        /// </returns>
        public abstract Boolean checkVisible();
    }
}
