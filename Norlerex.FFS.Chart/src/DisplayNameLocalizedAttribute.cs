/*
 * Attribute holding an identifier string, which is stored unchanged in the read-only Text
 * property.
 */
using System;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Attribute setter
    /// </summary>
    public class DisplayNameLocalizedAttribute : Attribute
    {
        public string Text { get; }

        public DisplayNameLocalizedAttribute(string txtidentifier)
        {
            this.Text = txtidentifier;
        }
    }
}
