/*
 * Runs a list of test drive steps asynchronously and raises Started and Stopped, with a settable
 * CurrentPosition and a synchronous Stop.
 */
using Norlerex.Esfm.Communication.TestDrive.Steps;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Esfm.Communication.TestDrive;

public interface ITestDriveExecutor
{
    int CurrentPosition { get; set; }

    event EventHandler Stopped;

    event EventHandler Started;

    Task Start(IList<ITestDriveStep> steps);

    void Stop();
}
