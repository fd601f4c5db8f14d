/*
 * Wraps an alarm reply of exactly eight bytes, copying each byte by position into its own
 * read-only property, so alarms[0] becomes GeneratedAlarm1 and alarms[7] becomes GeneratedAlarm8.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Esfm.Communication.Commands.Model;

public class AlarmGroup
{
    public AlarmGroup(IReadOnlyList<byte> alarms)
    {
        if (alarms == null) throw new ArgumentNullException(nameof(alarms));
        // Any count other than eight, including an empty list, throws before indexing, so the
        // reads below never go out of range.
        if (alarms.Count != 8) throw new ArgumentException("There must be excat 8 bytes.", nameof(alarms));
        GeneratedAlarm1 = alarms[0];
        GeneratedAlarm2 = alarms[1];
        GeneratedAlarm3 = alarms[2];
        GeneratedAlarm4 = alarms[3];
        GeneratedAlarm5 = alarms[4];
        GeneratedAlarm6 = alarms[5];
        GeneratedAlarm7 = alarms[6];
        GeneratedAlarm8 = alarms[7];
    }

    public byte GeneratedAlarm1 { get; }
    public byte GeneratedAlarm2 { get; }
    public byte GeneratedAlarm3 { get; }
    public byte GeneratedAlarm4 { get; }
    public byte GeneratedAlarm5 { get; }
    public byte GeneratedAlarm6 { get; }
    public byte GeneratedAlarm7 { get; }
    public byte GeneratedAlarm8 { get; }
}
