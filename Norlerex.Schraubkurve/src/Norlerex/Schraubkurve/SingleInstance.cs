using System;
using System.Threading;

namespace Norlerex.Schraubkurve
{
    /// <summary>
    /// Holds a mutex named after the program's Guid for the life of the process; only the process
    /// that created it is the first instance.
    /// </summary>
    sealed class SingleInstance
    {
        private readonly Mutex InstanceMutex;

        public SingleInstance(Guid id)
        {
            InstanceMutex = new Mutex(true, id.ToString("B"), out bool createdNew);
            IsFirstInstance = createdNew;
        }

        public bool IsFirstInstance { get; }
    }
}
