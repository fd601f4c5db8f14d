/*
 * Declares the high-level operations on the controller: connection life cycle with its events,
 * motion commands such as homing, relative and absolute moves, jogging, step execution and test
 * drive, signal setters, and reads and writes of step data, alarms, unit name and parameters. Most
 * operations return a Task, while jogging, Stop, test drive start and stop, and the speed,
 * position and origin offset writes are synchronous void methods. Connect itself is synchronous
 * and takes the port name, a wait time and an optional command timeout.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Esfm.Communication.Controller;

public interface IEsfmController
{
    event EventHandler<EventArgs> Connected;
    event EventHandler<EventArgs> Disconnected;
    event EventHandler<EventArgs> ConnectionBroken;

    event EventHandler<EventArgs> MovingStarted;
    event EventHandler<EventArgs> MovingStopped;

    int CommandTimeout { get; set; }

    bool IsConnected { get; }

    /// <summary>
    /// commandTimeout falls back to 10000 when omitted; only waitTimeInMs states its unit in its
    /// name.
    /// </summary>
    void Connect(string comport, int waitTimeInMs, int commandTimeout = 10000);

    Task Disconnect();

    Task GoHome(int timeoutInSeconds);

    Task MoveRelative(double distance, short speed, short movingForce);

    Task MoveAbsolute(double position, short speed, short movingForce);

    /// <summary>
    /// Each jog direction has a separate start and stop call, and both are synchronous.
    /// </summary>
    void JogDriveUpStart();

    void JogDriveUpStop();

    void JogDriveDownStart();

    void JogDriveDownStop();

    Task ExecuteStep(int stepNo);

    void StartTestDrive();
    
    void StopTestDrive();

    void Stop();

    Task<StateData> GetCurrentState();

    Task SetHold(bool value);
    
    Task SetServoOn(bool value);
    
    Task SetSetup(bool value);
    
    Task SetReset(bool value);
    
    Task SuperReset(bool value);

    Task SetTestMode(bool value);

    Task<StepData> ReadStepData(Byte stepNumber);

    Task<StepData> ReadCurrentStepData();

    Task PrepareCurrentStepData(StepData stepData);

    Task ExecuteCurrentStepData();

    Task<IList<StepData>> ReadAllStepData();

    Task<IList<StepData>> ReadAllStepDataForSequence(int sequence);

    Task<AlarmGroup[]> ReadAlarmGroups();

    Task<String> ReadUnitName();

    Task<ControlerParameterLimits> ReadBasicParameter();

    Task<ControlerDefaultParameterValues> ReadDefaultParameter();

    Task<AlarmGroup> ReadAlarmGroup(int alarmGroup);

    Task WriteStep(byte stepNumber, StepData stepData);

    void WriteSpeed(short speed);

    void WritePosition(short position);

    Task WriteStepIdentifier(byte stepNumber, byte name, byte group);

    void WriteOrigOffset(double offset);

    void CleanMessageQueue();
}
