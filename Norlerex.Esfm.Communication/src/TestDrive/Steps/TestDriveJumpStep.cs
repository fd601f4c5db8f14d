namespace Norlerex.Esfm.Communication.TestDrive.Steps;

/// <summary>
/// Test drive jump step
/// </summary>
public class TestDriveJumpStep : ITestDriveStep
{
    /// <summary>
    /// Holds the <see cref="ITestDriveExecutor"/>
    /// </summary>
    private readonly ITestDriveExecutor Executor;

    /// <summary>
    /// Construct an instance of <see cref="TestDriveJumpStep"/>
    /// </summary>
    /// <param name="executor"></param>
    public TestDriveJumpStep(ITestDriveExecutor executor)
    {
        Executor = executor;
    }

    /// <summary>
    /// Execute the step
    /// </summary>
    /// <returns></returns>
    public async Task Execute()
    {
        // Setting the position to -1 restarts from the start, since the executor presumably
        // advances the position before running the next step.
        Executor.CurrentPosition = -1;
        await Task.FromResult(Executor.CurrentPosition);
    }
}
