/*
 * Carries the Type of the process state to switch to, published as an event message.
 */
using System;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model
{
    public class ChangeProcessState
    {
        public ChangeProcessState(Type destination)
        {
            Destination = destination;
        }
        public Type Destination { get; set; }
    }
}
