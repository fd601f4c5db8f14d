using System;

namespace Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin
{
    /// <summary>
    /// The component found for a serial number, or the reason why none was found.
    /// </summary>
    public class ComponentIdAndErrorMessage
    {
        public Guid? ComponentId { get; set; }

        public string ErrorMessage { get; set; }
    }
}
