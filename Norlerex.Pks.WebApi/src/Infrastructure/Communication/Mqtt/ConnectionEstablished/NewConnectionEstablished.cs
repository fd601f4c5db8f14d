using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished
{
    /// <summary>
    /// This is called every time a new initial message should be sent to the MQTT Server
    /// e.g. when the app starts, when settings are changed
    /// </summary>
    public class NewConnectionEstablished
    {
        private readonly IEnumerable<IConcreteMessage> ConcreteMessages;
        private readonly CommunicationMainControl MainControl;

        public NewConnectionEstablished(IEnumerable<IConcreteMessage> concreteMessages,
            CommunicationMainControl mainControl)
        {
            ConcreteMessages = concreteMessages;
            MainControl = mainControl;
        }

        /// <summary>
        /// Messages are sent in ascending Step order: device data (1) before the system message
        /// list (2).
        /// </summary>
        private IEnumerable<IConcreteMessage> OrderedSteps => ConcreteMessages.OrderBy(c => c.Step);

        public virtual void SendInitializeData()
        {
            foreach (var step in OrderedSteps)
                ExecuteAndIgnoreExceptions(step);
        }

        /// <summary>
        /// A failing step is logged and skipped so that later steps still run. Each step blocks
        /// until its Send has finished.
        /// </summary>
        private void ExecuteAndIgnoreExceptions(IConcreteMessage step)
        {
            try
            {
                Task.Run(step.Send).Wait();
            }

            catch (Exception e)
            {
                MainControl.Log(e);
                Console.WriteLine("Exception during connection handling: ");
                Console.WriteLine(e);
            }
        }
    }
}
