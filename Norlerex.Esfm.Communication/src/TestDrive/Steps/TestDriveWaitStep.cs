using System.Xml.Serialization;

namespace Norlerex.Esfm.Communication.TestDrive.Steps;

/// <summary>
/// Test drive wait step
/// </summary>
public class TestDriveWaitStep : ITestDriveStep
{
    /// <summary>
    /// Holds the waiting time in ms
    /// </summary>
    private readonly int WaitingTime;

    /// <summary>
    /// Construct an instance of <see cref="TestDriveWaitStep"/>
    /// </summary>
    /// <param name="ms"></param>
    public TestDriveWaitStep(int ms)
    {
        // The value is passed to Task.Delay, so -1 waits forever and any other negative value
        // throws when the step runs.
        WaitingTime = ms;
    }

    /// <summary>
    /// Execute the step
    /// </summary>
    /// <returns></returns>
    public async Task Execute()
    {
        await Task.Delay(WaitingTime);
    }
}
