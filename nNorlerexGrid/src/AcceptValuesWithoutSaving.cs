using System;

namespace nNorlerexGrid
{
    /// <summary>
    /// Attribute to describe the behaviour of this Displaywussel what to do with the value after editing
    /// </summary>
    public class AcceptValuesWithoutSaving : Attribute
    {
        /// <summary>
        /// Constructor 
        /// Use one time for a displaywussel that uses a gridview
        /// </summary>
        public AcceptValuesWithoutSaving()
        {
            
        }
    }
}
