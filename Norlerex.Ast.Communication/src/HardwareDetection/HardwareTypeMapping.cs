/*
 * Maps a page title to a HardwareType. An exact, case-sensitive key match wins first, and a null
 * or empty title gives None. Otherwise the first known key contained in the title decides.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ast.Communication.HardwareDetection
{
    public static class HardwareTypeMapping
    {
        private static readonly Dictionary<string, HardwareType> KnownTypes = new Dictionary<string, HardwareType>
        {
            { "AST5-S", HardwareType.Ast5S },
            { "AST5", HardwareType.Ast5 },
            { "AST6", HardwareType.Ast6 },
            { "ASTi6", HardwareType.Asti6 },
            { "AST10", HardwareType.Ast10 },
            { "AST11", HardwareType.Ast11 },
            { "AST12", HardwareType.Ast12 },
            { "AST40", HardwareType.Ast40 },
        };

        public static HardwareType GetHardwareType(string name)
        {
            if (name != null && KnownTypes.TryGetValue(name, out var result))
            {
                return result;
            }

            if (string.IsNullOrEmpty(name))
            {
                return HardwareType.None;
            }

            try
            {
                // Substring fallback: "AST11 Controller" misses the exact lookup but contains
                // "AST11". A title holding several keys, such as "AST5-S" (which also contains
                // "AST5"), gets whichever matching entry the enumeration reaches first. With no
                // match, the default KeyValuePair yields default(HardwareType).
                var keyValuePair = KnownTypes.FirstOrDefault(x => name.Contains(x.Key));
                return keyValuePair.Value;
            }
            catch (Exception)
            {
            }

            // Reached only if the lookup above throws.
            return HardwareType.None;
        }
    }
}
