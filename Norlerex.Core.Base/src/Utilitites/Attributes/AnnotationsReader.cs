/*
 * Finds the public properties of TReadFrom that carry TAttribute directly and pairs each one with
 * its attribute instance. AnnotatedProperties filters the properties, and Annotations wraps each
 * match in an AnnotationResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norlerex.Core.Base.Utilitites.Attributes
{

    public class AnnotationResult<TAttribute> where TAttribute : Attribute
    {
        public PropertyInfo Property { get; set; }
        public TAttribute Attribute { get; set; }
    }

    public class AnnotationsReader<TReadFrom, TAttribute> where TAttribute : Attribute
    {
        /// <summary>
        /// Builds a fresh list by reflection on every read, so a caller that reads it repeatedly
        /// should keep the result. The order follows GetProperties, which does not promise
        /// declaration order.
        /// </summary>
        public List<AnnotationResult<TAttribute>> Annotations
        {
            get
            {
                var results = new List<AnnotationResult<TAttribute>>();

                foreach (var propertyInfo in AnnotatedProperties)
                {
                    // First() cannot throw here, because AnnotatedProperties yields only
                    // properties on which IsDefined found the attribute.
                    var attribute = (TAttribute)propertyInfo.GetCustomAttributes(typeof(TAttribute)).First();
                    var result = new AnnotationResult<TAttribute> { Attribute = attribute, Property = propertyInfo };
                    results.Add(result);
                }

                return results.ToList();
            }
        }

        private static IEnumerable<PropertyInfo> AnnotatedProperties
        {
            get
            {
                Type searchType = typeof(TAttribute);

                return typeof(TReadFrom)
                    .GetProperties()
                    .Where(property => property.IsDefined(searchType, false));
            }
        }
    }
}
