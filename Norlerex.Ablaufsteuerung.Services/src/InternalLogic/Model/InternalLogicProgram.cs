/*
 * A program type from the catalogue, with its settings tree of child nodes, sort order, editing
 * flags and an optional licence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class InternalLogicProgram 
    {
        public InternalLogicProgram()
        {
            Children = new List<Child>();
            Errors = new List<Error>();
        }

        public int NodeIdentifier { get; set; }

        public int SortNumber { get; set; }

        public int LicenceId { get; set; }

        public bool AreNodesDraggable { get; set; }

        public bool Collapsible { get; set; }

        public bool IsNodeDeletable { get; set; }
    
        public string DescriptionLanguageKey { get; set; }

        public string DescriptionTranslated { get; set; }

        /// <summary>
        /// True if this program or any child node at any depth has errors.
        /// </summary>
        public bool HasErrors => Children.Any(x => x.HasErrors) || Errors.Count > 0;

        public List<Error> Errors { get; set; }

        public List<Child> Children { get; }

        /// <summary>
        /// Any positive LicenceId means a licence is required, for example 3 gives true; zero or a
        /// negative value gives false.
        /// </summary>
        public bool LicenceIsRequired => LicenceId > 0;

        public override string ToString()
        {
            return $"NodeIdentifier: {NodeIdentifier}; " +
                   $"SortNumber: {SortNumber}; " +
                   $"AreNodesDraggable: {AreNodesDraggable}; " +
                   $"Collapsible: {Collapsible}; " +
                   $"IsNodeDeletable: {IsNodeDeletable}; " +
                   $"DescriptionLanguageKey: {DescriptionLanguageKey}; " +
                   $"DescriptionTranslated: {DescriptionTranslated}; ";
        }
    }
}
