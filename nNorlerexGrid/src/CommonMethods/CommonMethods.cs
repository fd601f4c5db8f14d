/*
 * Looks up attributes of chosen kinds for one grid value and converts that value between units.
 * Each get…Attributes method searches PropDescriptor's attributes when it is set, otherwise
 * filters AttributeList, and returns null when neither is set. The results are deferred LINQ
 * queries, so they run again each time they are enumerated. getBaseUnit, getUsedUnit and
 * RecalculateValueToNewUnit build on getUnitAttributes: the first attribute implementing UnitEx is
 * the stored unit, and the UsedUnits entry with the same runtime type is the target unit. The
 * constructor sets all three properties together, and any of them can be replaced later.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using nNorlerexGrid.Extensions;
using System.Reflection;
namespace nNorlerexGrid.CommonMethods
{
    public class CommonMethods
    {
        #region Properties

        /// <summary>
        /// Fallback attribute source. Most lookups read it only when PropDescriptor is null.
        /// </summary>
        private List<Attribute> attributeList;
        public List<Attribute> AttributeList
        {
            get { return this.attributeList; }
            set { this.attributeList = value; }
        }

        /// <summary>
        /// Preferred attribute source: when it is non-null, its Attributes collection is searched
        /// and AttributeList is ignored, except in getDecimalAttributes.
        /// </summary>
        private PropertyDescriptor propDescriptor;
        public PropertyDescriptor PropDescriptor
        {
            get { return this.propDescriptor; }
            set { this.propDescriptor = value; }
        }

        /// <summary>
        /// Target units for conversion. They are matched to the unit attribute by exact runtime
        /// type, so only the first entry of a given type is ever used.
        /// </summary>
        private List<UnitEx> usedUnits;
        public List<UnitEx> UsedUnits
        {
            get { return this.usedUnits; }
            set { this.usedUnits = value; }
        }
        #endregion Properties

        /// <summary>
        /// Stores the three references as given, without copying; any of them may be null, and
        /// which ones are null decides the branch each lookup takes.
        /// </summary>
        public CommonMethods(List<UnitEx> uUnits, List<Attribute> attrList, PropertyDescriptor pd)
        {
            this.AttributeList = attrList;
            this.PropDescriptor = pd;
            this.UsedUnits = uUnits;
        }

        /// <summary>
        /// Tests only PropDescriptor, using the matching rules of __getAttributes. AttributeList is
        /// never consulted, so an instance built with only an attribute list always gets false.
        /// </summary>
        public bool checkForAttribute(Type lookup)
        {
            if (this.PropDescriptor != null)
            {
                if ((from x in this.PropDescriptor.Attributes.OfType<Attribute>().__getAttributes(lookup) select x).Count() > 0)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Keeps attributes whose runtime type implements UnitEx; GetInterfaces also lists
        /// interfaces inherited through base classes, so those count too.
        /// </summary>
        public IEnumerable<Attribute> getUnitAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return (from x in this.PropDescriptor.Attributes.OfType<Attribute>()
                        where x.GetType().GetInterfaces().Contains(typeof(UnitEx))
                        select x
                        );
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                        where x.GetType().GetInterfaces().Contains(typeof(UnitEx))
                        select x
                        );
            }
            else
                return null;
        }

        /// <summary>
        /// Matches DatasourceAttribute itself or a direct subclass only. A class two levels below
        /// it fails, because only the BaseType one step up is compared.
        /// </summary>
        public IEnumerable<Attribute> getDatasourceAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return (from x in this.PropDescriptor.Attributes.OfType<Attribute>()
                        where x.GetType() == typeof(DatasourceAttribute) || x.GetType().BaseType == typeof(DatasourceAttribute)
                        select x                        
                        );
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                         where x.GetType() == typeof(DatasourceAttribute) || x.GetType().BaseType == typeof(DatasourceAttribute)
                         select x
                         );
            }
            else
                return null;
        }

        public IEnumerable<Attribute> getAcceptValuesWithoutSavingAttribute()
        {
            if (this.PropDescriptor != null)
            {
                return (from x in this.PropDescriptor.Attributes.OfType<Attribute>()
                        where x.GetType() == typeof(AcceptValuesWithoutSaving) || x.GetType().BaseType == typeof(AcceptValuesWithoutSaving)
                        select x
                        );
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                         where x.GetType() == typeof(AcceptValuesWithoutSaving) || x.GetType().BaseType == typeof(AcceptValuesWithoutSaving)
                         select x
                         );
            }
            else
                return null;
        }

        public IEnumerable<Attribute> getDisplayNameAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return (from x in this.PropDescriptor.Attributes.OfType<Attribute>()
                        where x.GetType() == typeof(System.ComponentModel.DisplayNameAttribute) || x.GetType().BaseType == typeof(System.ComponentModel.DisplayNameAttribute)
                        select x
                        );
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                         where x.GetType() == typeof(System.ComponentModel.DisplayNameAttribute) || x.GetType().BaseType == typeof(System.ComponentModel.DisplayNameAttribute)
                         select x
                         );
            }
            else
                return null;
        }

        /// <summary>
        /// The descriptor branch goes through __getAttributes, which also accepts direct subclasses
        /// and base classes of LimitAttribute. The list branch accepts only the exact type
        /// LimitAttribute.
        /// </summary>
        public IEnumerable<Attribute> getLimitAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return this.PropDescriptor.Attributes.OfType<Attribute>().__getAttributes(typeof(LimitAttribute));
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                         where x.GetType() == typeof(LimitAttribute)
                         select x
                         );
            }
            else
                return null;
        }

        /// <summary>
        /// The list branch also accepts direct subclasses, so both branches agree except for base
        /// classes of CheckLimitsAttribute, which only the descriptor branch accepts.
        /// </summary>
        public IEnumerable<Attribute> getChecklimitsAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return this.PropDescriptor.Attributes.OfType<Attribute>().__getAttributes(typeof(CheckLimitsAttribute));
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                        where x.GetType() == typeof(CheckLimitsAttribute) || x.GetType().BaseType == typeof(CheckLimitsAttribute)
                         select x
                         );
            }
            else
                return null;
        }

        public IEnumerable<Attribute> getCustomVisibleAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return this.PropDescriptor.Attributes.OfType<Attribute>().__getAttributes(typeof(Norlerex.Base.CustomVisibleAttribute));
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                        where x.GetType() == typeof(Norlerex.Base.CustomVisibleAttribute) || x.GetType().BaseType == typeof(Norlerex.Base.CustomVisibleAttribute)
                        select x
                         );
            }
            else
                return null;
        }

        public IEnumerable<Attribute> getDescriptionAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return this.PropDescriptor.Attributes.OfType<Attribute>().__getAttributes(typeof(System.ComponentModel.DescriptionAttribute));
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                        where x.GetType() == typeof(System.ComponentModel.DescriptionAttribute) || x.GetType().BaseType == typeof(System.ComponentModel.DescriptionAttribute)
                         select x
                         );
            }
            else
                return null;
        }

        /// <summary>
        /// Unlike the other lookups, a descriptor that carries no iDecimalAttribute falls through
        /// to AttributeList. If the list is set, its matches are returned; if it is null, the
        /// result is null. Matching is by interface, so any attribute implementing
        /// iDecimalAttribute qualifies.
        /// </summary>
        public IEnumerable<Attribute> getDecimalAttributes()
        {
            if (this.PropDescriptor != null && checkForAttribute(typeof(iDecimalAttribute)))
            {
                    return this.PropDescriptor.Attributes.__getAttributes(typeof(iDecimalAttribute));
            }
            else if (this.AttributeList != null)
            {
                return this.AttributeList.__getAttributes(typeof(iDecimalAttribute));
            }
            else
                return null;
        }

        /// <summary>
        /// As with limits, the list branch accepts only the exact type ParameterColorAttribute,
        /// while the descriptor branch also takes subclasses and base classes.
        /// </summary>
        public IEnumerable<Attribute> getParameterColorAttributes()
        {
            if (this.PropDescriptor != null)
            {
                return this.PropDescriptor.Attributes.OfType<Attribute>().__getAttributes(typeof(ParameterColorAttribute));
            }
            else if (this.AttributeList != null)
            {
                return (from x in this.AttributeList
                        where x.GetType() == typeof(ParameterColorAttribute)
                        select x
                         );
            }
            else
                return null;
        }

        /// <summary>
        /// The cast cannot fail, because getUnitAttributes keeps only types implementing UnitEx. If
        /// several unit attributes exist, the first in collection order wins.
        /// </summary>
        public UnitEx getBaseUnit()
        {
            IEnumerable<Attribute> attributes = getUnitAttributes();
            if (attributes != null && attributes.Count() > 0)
            {
                return (UnitEx)attributes.First();
            }
            else
                return null;
        }

        public UnitEx getUsedUnit()
        {
            IEnumerable<Attribute> unitattr = getUnitAttributes();
            // Count() runs the query once and First() runs it again, each time over the same
            // source.
            if (unitattr != null && unitattr.Count() > 0)
            {
                // UsedUnits is queried here, so it must be non-null whenever a unit attribute
                // exists, or Where throws ArgumentNullException. Example: with an attribute of
                // type A and UsedUnits holding entries of types B and A, the A entry is returned;
                // with only B, the result is null.
                IEnumerable<UnitEx> lv_Return = (from x in this.UsedUnits
                                                 where x.GetType() == unitattr.First().GetType()
                                                 select x
                                                );
                if (lv_Return.Count() > 0)
                {
                    return lv_Return.First();
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns value untouched when there is no unit attribute or when no UsedUnits entry
        /// shares its type. Otherwise it converts from the attribute's unit to that entry's unit.
        /// </summary>
        public object RecalculateValueToNewUnit(object value)
        {
            IEnumerable<Attribute> attributes = getUnitAttributes();
            if (attributes != null && attributes.Count() > 0)
            {
                UnitEx UE = (UnitEx)attributes.First();

                IEnumerable<UnitEx> lv_Return = (from x in this.UsedUnits
                                                 where x.GetType() == UE.GetType()
                                                 select x
                                                );
                if (lv_Return.Count() != 0)
                {
                    // Casting to dynamic defers the choice of UnitCommon.Recalculate overload to
                    // run time, based on the actual types of value and of both getUnit results; if
                    // no overload fits, a RuntimeBinderException is thrown here.
                    return UnitCommon.Recalculate(UE.getUnit(), lv_Return.First().getUnit(), (dynamic)value);
                }
                else
                    return value;
            }
            else
                return value;


        }
    }
}
