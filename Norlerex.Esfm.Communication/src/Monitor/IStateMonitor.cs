/*
 * Three flags choose whether Y signals, X signals and status data are monitored; Start takes
 * options through a callback.
 */
using System;

namespace Norlerex.Esfm.Communication.Monitor;

public interface IStateMonitor
{
    bool ReadYSignals { get; set; }

    bool ReadXSignals { get; set; }

    bool StatusDataMonitoring { get; set; }

    void Start(Action<MonitorOptions> options);

    void Stop();
}
