/*
 * Filters attributes by a lookup type through one extension method, __getAttributes, with
 * overloads for any attribute sequence, an AttributeCollection and a List. All three apply the
 * same rule. A class lookup matches an attribute whose runtime type equals it, whose direct base
 * type equals it, or which is a base class of it. An interface lookup matches any attribute whose
 * type implements it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace nNorlerexGrid.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// The result is deferred: the filter runs each time it is enumerated, so later changes to
        /// the source appear in it.
        /// </summary>
        public static IEnumerable<Attribute> __getAttributes(this IEnumerable<Attribute> attrlist, Type loockup) 
        {
            IEnumerable<Attribute> lv_Return;
            // Example: for a class lookup L, an attribute of class D : L passes via BaseType, one
            // of class E : D does not, and one whose class is a base of L passes via
            // IsAssignableFrom.
            if (!loockup.IsInterface)
            {
                lv_Return = (from x in attrlist
                             where x.GetType() == loockup || x.GetType().BaseType == loockup || x.GetType().IsAssignableFrom(loockup)
                             select x
                             );
            }
            else
            {
                lv_Return = (from x in attrlist
                             where x.GetType().GetInterfaces().Contains(loockup)
                             select x
                             );
            }
            return lv_Return;
        }

        /// <summary>
        /// AttributeCollection is non-generic, so OfType&lt;Attribute&gt; turns it into a typed
        /// sequence before filtering.
        /// </summary>
        public static IEnumerable<Attribute> __getAttributes(this AttributeCollection attrlist, Type loockup)
        {
            IEnumerable<Attribute> lv_Return;
            if (!loockup.IsInterface)
            {
                lv_Return = (from x in attrlist.OfType<Attribute>()
                             where x.GetType() == loockup || x.GetType().BaseType == loockup || x.GetType().IsAssignableFrom(loockup)
                             select x
                             );
            }
            else
            {
                lv_Return = (from x in attrlist.OfType<Attribute>()
                             where x.GetType().GetInterfaces().Contains(loockup)
                             select x
                             );
            }
            return lv_Return;
        }

        /// <summary>
        /// C# picks this overload for List&lt;Attribute&gt; receivers, as in getDecimalAttributes.
        /// OfType also skips null entries, which would otherwise throw on GetType.
        /// </summary>
        public static IEnumerable<Attribute> __getAttributes(this List<Attribute> attrlist, Type loockup)
        {
            IEnumerable<Attribute> lv_Return;
            if (!loockup.IsInterface)
            {
                lv_Return = (from x in attrlist.OfType<Attribute>()
                             where x.GetType() == loockup || x.GetType().BaseType == loockup || x.GetType().IsAssignableFrom(loockup)
                             select x
                             );
            }
            else
            {
                lv_Return = (from x in attrlist.OfType<Attribute>()
                             where x.GetType().GetInterfaces().Contains(loockup)
                             select x
                             );
            }
            return lv_Return;
        }



    }
}
