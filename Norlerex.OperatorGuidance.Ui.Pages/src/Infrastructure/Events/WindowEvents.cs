using System;
using Norlerex.Update.Client.Model;

namespace Norlerex.OperatorGuidance.Ui.Infrastructure.Events
{
    /// <summary>
    /// Asks the main window to show a window of the given type, modal unless told otherwise.
    /// </summary>
    public class OpenWindowRequest
    {
        public OpenWindowRequest(Type typeToShow, bool openModalDialog = true)
        {
            TypeToShow = typeToShow;
            OpenModalDialog = openModalDialog;
        }

        public Type TypeToShow { get; }

        public bool OpenModalDialog { get; }
    }

    /// <summary>
    /// Asks the main window to run the process of a component for one serial number.
    /// </summary>
    public class OpenProcessPageRequest
    {
        public Guid SelectedComponentId { get; set; }

        public string ComponentSerialNumber { get; set; }

        public int? GoToSlideNumber { get; set; }
    }

    public class UpdateAvailableEvent
    {
        public UpdateResult UpdateResult { get; set; }
    }

    public class StartProcessManuallyEvent
    {
    }
}
