using System;
using System.Collections.Generic;

namespace Norlerex.Core.Base.Crosscutting.Logging.Model.Messages
{
    public class NotificationMessage
    {
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public List<string> Parameters { get; set; } = new List<string>();
    }

    public class DebugMessage : NotificationMessage
    {
    }
}
