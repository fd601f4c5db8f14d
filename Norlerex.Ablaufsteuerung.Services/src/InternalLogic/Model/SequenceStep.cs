/*
 * One step of a program, holding child nodes and flags for editing and change tracking. A step is
 * identified by a Guid string and a node identifier.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class SequenceStep
    {
        public SequenceStep()
        {
            Children = new List<Child>();
            Errors = new List<Error>();
        }

        public string Guid { get; set; }

        public int NodeIdentifier { get; set; }

        public List<Error> Errors { get; set; }

        /// <summary>
        /// Computed only from the children, so entries in this step's own Errors list do not change
        /// it.
        /// </summary>
        public bool HasErrors => Children.Any(x => x.HasErrors);

        public bool AreNodesDraggable { get; set; }

        public bool IsNodeDeletable { get; set; }

        public bool Collapsible { get; set; }

        public bool WasDeleted { get; set; }

        public bool WasCreated { get; set; }
        
        public bool WasChanged { get; set; }

        public int LicenceId { get; set; }

        public string DescriptionLanguageKey { get; set; }

        public string DescriptionTranslated { get; set; }

        public List<Child> Children { get; }

        public override string ToString()
        {
            return $"NodeIdentifier: {NodeIdentifier}; " +
                   $"HasErrors: {HasErrors}, " +
                   $"AreNodesDraggable: {AreNodesDraggable}; " +
                   $"IsNodeDeletable: {IsNodeDeletable}; " +
                   $"Collapsible: {Collapsible}; " +
                   $"DescriptionLanguageKey: {DescriptionLanguageKey}; " +
                   $"DescriptionTranslated: {DescriptionTranslated}; ";
        }   
    }
}
