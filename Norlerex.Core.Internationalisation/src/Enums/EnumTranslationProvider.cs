#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norlerex.Core.Internationalisation.Enums
{
    /// <summary>
    /// Finds enum types marked with EnumTranslationAttribute by scanning assemblies through
    /// reflection.
    /// </summary>
    public class EnumTranslationProvider
    {
        #region method

        /// <summary>
        /// Searches in given Assemblies for typpes with <see cref="Norlerex.Core.Internationalisation.Enums.EnumTranslationAttribute"/>
        /// </summary>
        /// <param name="assemblies"></param>
        /// <returns></returns>
        public List<Type> FindAllTranslatableEnums(List<Assembly> assemblies)
        {
            // Results are concatenated in assembly order; an assembly listed twice yields its
            // types twice.
            var result = new List<Type>();
            foreach (var assembly in assemblies)
            {
                result.AddRange(FindAllTranslatableEnums(assembly));
            }

            return result;
        }

        /// <summary>
        /// Searches in given Assembly for typpes with <see cref="Norlerex.Core.Internationalisation.Enums.EnumTranslationAttribute"/>
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public List<Type> FindAllTranslatableEnums(Assembly assembly)
        {
            return GetTypesWithEnumTranslationAttribute(assembly).ToList();
        }

        #endregion

        #region subroutines

        /// <summary>
        /// Returns a list of All Types in the specified Assembly that are marked with the <see cref="EnumTranslationAttribute"/> 
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        private static IEnumerable<Type> GetTypesWithEnumTranslationAttribute(Assembly assembly)
        {
            // GetTypes throws ReflectionTypeLoadException when any type in the assembly cannot be
            // loaded, which aborts the whole search. The attribute lookup includes inherited
            // attributes.
            return from type in assembly.GetTypes()
                   where type.GetCustomAttributes(typeof(EnumTranslationAttribute), true).Length > 0
                   select type;
        }
        #endregion
    }
}
