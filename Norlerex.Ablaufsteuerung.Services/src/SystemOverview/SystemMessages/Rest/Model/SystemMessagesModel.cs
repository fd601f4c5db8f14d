/*
 * Pairs a list of system messages with a Uri held in AllMessages.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    using System;
    using System.Collections.Generic;

    public sealed class SystemMessagesModel
    {
        public Uri AllMessages { get; set; }

        public List<SystemMessage> Messages { get; set; }
    }
}
