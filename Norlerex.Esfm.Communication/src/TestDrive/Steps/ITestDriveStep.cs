/*
 * A single test drive action, awaited through Execute.
 */
using System.Threading.Tasks;

namespace Norlerex.Esfm.Communication.TestDrive.Steps;

public interface ITestDriveStep
{
    Task Execute();
}
