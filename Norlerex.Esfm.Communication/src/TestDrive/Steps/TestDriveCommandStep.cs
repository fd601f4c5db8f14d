using Norlerex.Esfm.Communication.Commands;
using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication.TestDrive.Steps;

/// <summary>
/// Test drive command step
/// </summary>
public class TestDriveCommandStep : ITestDriveStep
{
    /// <summary>
    /// Holds the <see cref="BaseCommandSequence"/>
    /// </summary>
    private readonly BaseCommandSequence CommandSequence;

    /// <summary>
    /// Holds the <see cref="Commands.Model.StepData"/>
    /// </summary>
    private readonly StepData StepData;

    /// <summary>
    /// Construct an instance of <see cref="TestDriveCommandStep"/>
    /// </summary>
    /// <param name="stepData"></param>
    /// <param name="commandSequence"></param>
    public TestDriveCommandStep(StepData stepData, BaseCommandSequence commandSequence)
    {
        StepData = stepData;
        CommandSequence = commandSequence;
    }

    /// <summary>
    /// Execute the step
    /// </summary>
    /// <returns></returns>
    public async Task Execute()
    {
        // Prepare must run before Execute because the sequence is configured from StepData for
        // this step.
        await CommandSequence.Prepare(StepData);
        await CommandSequence.Execute();
    }
}
