/*
 * Serializable pair of string lists, Header and Data, both null until assigned.
 */
using System.Collections.Generic;

namespace nCommonInterfaces
{
    [System.Serializable]
    public class iFinalValue 
    {
        public List<string> Header { get; set; }
        public List<string> Data { get; set; }
        
        public iFinalValue() 
        {}
    }
}
