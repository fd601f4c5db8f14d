/*
 * Holds a list of recordings. AddMeasurement appends as given, with no check for duplicates or
 * null.
 */
using System.Collections.Generic;

namespace Norlerex.Ast.Communication.Measurement.Model
{
	public class RecordedMeasurements
  {
    public void AddMeasurement(RecordedMeasurement measurement) => Measurements.Add(measurement);

    public List<RecordedMeasurement> Measurements { get; } = new List<RecordedMeasurement>();
  }

}
