/*
 * Turns a binary screw-curve stream into ZedGraph point lists, plus per-curve minima, maxima and
 * presence flags. Convert runs its steps in a fixed order: Reset clears every result, ReadHeader
 * fills HeaderInformation (tag, scaling values, item layout), and GetPoints then reads sample rows
 * whose layout and scaling come from that header. Each row holds one value per header item, and
 * the item type decides whether the standard or the special reader handles it. Either reader
 * appends a point at the shared x value and updates the matching Min/Max values and Has flag.
 * Angle items keep first-sample baselines across rows, so those curves start at zero. SaveGraph
 * separately copies an in-memory stream to a file.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Norlerex.Common;
using Norlerex.Schraubkurve.Infrastructure;
using Norlerex.Schraubkurve.Interface;
using ZedGraph;

namespace Norlerex.Schraubkurve
{
	internal sealed class ScrewingDataConverter
	{
		#region Propertys
		public PointPairList Speed { get; private set; }
		public PointPairList Torque { get; private set; }
		public PointPairList Angle { get; private set; }
		public PointPairList Position { get; private set; }
		public PointPairList Current { get; private set; }
		public PointPairList Temperature { get; private set; }
		public PointPairList TorqueMotor { get; private set; }
		public PointPairList AngleMotor { get; private set; }
		public PointPairList TorqueMeasUnit1 { get; private set; }
		public PointPairList AngleMeasUnit1 { get; private set; }
		public PointPairList TorqueMeasUnit2 { get; private set; }
		public PointPairList AngleMeasUnit2 { get; private set; }
		public PointPairList Extra1 { get; private set; }
		public PointPairList Extra2 { get; private set; }
		public PointPairList Extra3 { get; private set; }
		public PointPairList Extra4 { get; private set; }
		public PointPairList Extra5 { get; private set; }
		
		public Int32 MaxPosition { get; private set; }
		public Double MaxTorque { get; private set; }
		public Double MinTorque { get; private set; }
		public Double MaxSpeed { get; private set; }
		public Double MinSpeed { get; private set; }
		public Double MaxAngle { get; private set; }
		public Double MinAngle { get; private set; }
		public Double MinCurrent { get; private set; }
		public Double MaxCurrent { get; private set; }
		public Double MaxTemp { get; private set; }
		public Double MinExtra1 { get; private set; }
		public Double MaxExtra1 { get; private set; }
		public Double MinExtra2 { get; private set; }
		public Double MaxExtra2 { get; private set; }
		public Double MinExtra3 { get; private set; }
		public Double MaxExtra3 { get; private set; }
		public Double MinExtra4 { get; private set; }
		public Double MaxExtra4 { get; private set; }
		public Double MinExtra5 { get; private set; }
		public Double MaxExtra5 { get; private set; }
		public Double MaxTorqueMotor { get; private set; }
		public Double MinTorqueMotor { get; private set; }
		public Double MaxAngleMotor { get; private set; }
		public Double MinAngleMotor { get; private set; }
		public Double MaxTorqueMeasUnit1 { get; private set; }
		public Double MinTorqueMeasUnit1 { get; private set; }
		public Double MaxAngleMeasUnit1 { get; private set; }
		public Double MinAngleMeasUnit1 { get; private set; }
		public Double MaxTorqueMeasUnit2 { get; private set; }
		public Double MinTorqueMeasUnit2 { get; private set; }
		public Double MaxAngleMeasUnit2 { get; private set; }
		public Double MinAngleMeasUnit2 { get; private set; }
		
		public Boolean HasSpeedCurve { get; private set; }
		public Boolean HasTorqueCurve { get; private set; }
		public Boolean HasAngleCurve { get; private set; }
		public Boolean HasPositionCurve { get; private set; }
		public Boolean HasCurrentCurve { get; private set; }
		public Boolean HasTemperatureCurve { get; private set; }
		public Boolean HasExtra1Curve { get; private set; }
		public Boolean HasExtra2Curve { get; private set; }
		public Boolean HasExtra3Curve { get; private set; }
		public Boolean HasExtra4Curve { get; private set; }
		public Boolean HasExtra5Curve { get; private set; }
		public Boolean HasTorqueMotorCurve { get; private set; }
		public Boolean HasAngleMotorCurve { get; private set; }
		public Boolean HasTorqueMeasUnit1Curve { get; private set; }
		public Boolean HasAngleMeasUnit1Curve { get; private set; }
		public Boolean HasTorqueMeasUnit2Curve { get; private set; }
		public Boolean HasAngleMeasUnit2Curve { get; private set; }
		
		#endregion
		/// <summary>
		/// First-sample flags for the angle items; Reset sets them back to true, so each Convert
		/// call takes a new baseline.
		/// </summary>
		private Boolean IsFirstAngleValue = true;
		private Boolean IsFirstAngleValueSensor1 = true;
		private Boolean IsFirstAngleValueMotor = true;
		private Boolean IsFirstAngleValueSensor2 = true;
		/// <summary>
		/// Baselines for the motor and second-sensor angles, already in rounded degrees; the Angle
		/// and AngleMeasUnit1 baselines are raw counts held as locals in GetPoints instead.
		/// </summary>
		private Int64 BaseAngleMotor;
		private Int64 BaseAngleSensor2;
		/// <summary>
		/// Both are set at the start of GetPoints from header values and are used by every sample
		/// read afterwards.
		/// </summary>
		private Double AngleDivisor;
		private Double TorqueConversionFactor;
		private readonly HeaderInformations HeaderInformation = new HeaderInformations();

		#region Methods

		/// <summary>
		/// Returns false if the header is rejected, a read fails or any exception occurs; the
		/// exception text is shown only while a debugger is attached.
		/// </summary>
		public Boolean Convert(Stream data, TorqueUnits unit)
		{
			BinaryReader Reader;
			// A BinaryReader built without an encoding decodes ReadChars as UTF-8, and closing it
			// on every path also closes the passed stream.
			Reader = new BinaryReader(data);

			try
			{
				// Reset has to come before ReadHeader, because ReadHeader may seed MaxTorque from
				// the screwdriver name and Reset would otherwise clear it.
				Reset();

				if (!ReadHeader(Reader))
				{
					Reader.Close();
					return false;
				}

				// After a false return here, the lists may already hold the points read before the
				// failure.
				if (!GetPoints(Reader, unit))
				{
					Reader.Close();
					return false;
				}

				Reader.Close();
			}
			catch (Exception exc)
			{
				if (Debugger.IsAttached)
				{
					MessageBox.Show(exc.Message);
				}
				Reader.Close();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies the whole of data into fs and returns false on any exception, including when data
		/// is not a MemoryStream.
		/// </summary>
		public Boolean SaveGraph(Stream data, FileStream fs)
		{
			try
			{
				using (var bin = new BinaryWriter(fs, Encoding.Unicode))
				{
					var stream = (MemoryStream)data;

					// WriteTo writes the full buffer regardless of the stream's Position, and
					// disposing the writer also closes fs.
					stream.WriteTo(bin.BaseStream);
					bin.Close();
					// done with file write processing
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Called before every conversion, so a reused converter starts with fresh lists, zeroed
		/// ranges, cleared flags and cleared header items.
		/// </summary>
		private void Reset()
		{
			Speed = Speed.ResetList();
			Torque = Torque.ResetList();
			Angle = Angle.ResetList();
			Position = Position.ResetList();
			Current = Current.ResetList();
			Temperature = Temperature.ResetList();
			Extra1 = Extra1.ResetList();
			Extra2 = Extra2.ResetList();
			Extra3 = Extra3.ResetList();
			Extra4 = Extra4.ResetList();
			Extra5 = Extra5.ResetList();
			TorqueMotor = TorqueMotor.ResetList();
			AngleMotor = AngleMotor.ResetList();
			TorqueMeasUnit1 = TorqueMeasUnit1.ResetList();
			AngleMeasUnit1 = AngleMeasUnit1.ResetList();
			TorqueMeasUnit2 = TorqueMeasUnit2.ResetList();
			AngleMeasUnit2 = AngleMeasUnit2.ResetList();
			
            // Ranges begin at 0 and are only ever widened, so a curve that stays positive still
            // reports a minimum of 0.
            MaxPosition = 0;
            MaxTorque = 0;
            MinTorque = 0;
            MaxSpeed = 0;
            MinSpeed = 0;
            MaxAngle = 0;
            MinAngle = 0;
            MinCurrent = 0;
            MaxCurrent = 0;
            MaxTemp = 0;
            MinExtra1 = 0;
            MaxExtra1 = 0;
            MinExtra2 = 0;
            MaxExtra2 = 0;
            MinExtra3 = 0;
            MaxExtra3 = 0;
            MinExtra4 = 0;
            MaxExtra4 = 0;
            MinExtra5 = 0;
            MaxExtra5 = 0;
            MaxTorqueMotor = 0;
            MinTorqueMotor = 0;
            MaxAngleMotor = 0;
            MinAngleMotor = 0;
            MaxTorqueMeasUnit1 = 0;
            MinTorqueMeasUnit1 = 0;
            // The AngleMeasUnit1 range starts at the extremes instead, so it reflects only real
            // samples; with no such samples it stays at Double.MinValue and Double.MaxValue.
            MaxAngleMeasUnit1 = Double.MinValue;
            MinAngleMeasUnit1 = Double.MaxValue;
            MaxTorqueMeasUnit2 = 0;
            MinTorqueMeasUnit2 = 0;
            MaxAngleMeasUnit2 = 0;
            MinAngleMeasUnit2 = 0;
			
			HasSpeedCurve = false;
			HasTorqueCurve = false;
			HasAngleCurve = false;
			HasPositionCurve = false;
			HasCurrentCurve = false;
			HasTemperatureCurve = false;
			HasExtra1Curve = false;
			HasExtra2Curve = false;
			HasExtra3Curve = false;
			HasExtra4Curve = false;
			HasExtra5Curve = false;
			HasTorqueMotorCurve = false;
			HasAngleMotorCurve = false;
			HasTorqueMeasUnit1Curve = false;
			HasAngleMeasUnit1Curve = false;
			HasTorqueMeasUnit2Curve = false;
			HasAngleMeasUnit2Curve = false;
			
            HeaderInformation.ResetItems();

            IsFirstAngleValue = true;
            IsFirstAngleValueSensor1 = true;
            IsFirstAngleValueMotor = true;
            IsFirstAngleValueSensor2 = true;
		}

		/// <summary>
		/// Reads the header.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		private Boolean ReadHeader(BinaryReader reader)
		{
			try
			{
				// The first Int16 decides the layout; only the four ValidHeaderTags are accepted.
				Int16 headerTag = reader.ReadInt16();

				if (!ScrewingDataConstants.ValidHeaderTags.Contains(headerTag))
				{
					MessageBox.Show(string.Format("Wrong file Version. Only Version '{0}' files are supported."
						, ScrewingDataConstants.V1GraphHeaderTag)
						, "Error"
						, MessageBoxButtons.OK
						, MessageBoxIcon.Hand);
					return false;
				}

				// read extended header info from file.
				if (ScrewingDataConstants.V0ViewGraphHeaderTag == headerTag
					|| ScrewingDataConstants.V1ViewGraphHeaderTag == headerTag)
				{
					// View-tag files carry an extended block, which must be consumed before the
					// name so that the following reads stay aligned.
					ExtendedHeaderInfo.ReadExtendedHeader(reader);
				}

				HeaderInformation.Tag = headerTag;

				// Reads 16 characters, which for single-byte text under the UTF-8 reader is 16
				// bytes.
				HeaderInformation.ScrewdriverName = new string(reader.ReadChars(ScrewingDataConstants.ScrewdriverNameLength));

				// The number after "-" in the name, divided by 10, becomes the starting
				// MaxTorque, so "X-120" gives 12.0. A blank name or one without that number
				// leaves MaxTorque at 0.
				if(HeaderInformation.ScrewdriverName != string.Empty)
				{
					HeaderInformation.ScrewdriverName = HeaderInformation.ScrewdriverName.Trim0();

					int begin = HeaderInformation.ScrewdriverName.IndexOf("-", StringComparison.InvariantCultureIgnoreCase);
					// Without a "-", IndexOf gives -1 and the whole trimmed name is parsed, so a
					// name of "120" also gives 12.0.
					string typeNumberText = HeaderInformation.ScrewdriverName.Substring(begin + 1);
					if (Double.TryParse(typeNumberText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Double typeNumber))
					{
						MaxTorque = typeNumber / 10;
					}
				}
				
				// These five fields come in a fixed order and take 16 bytes in total: Int32,
				// Int16, Int32, Int32, Int16.
				HeaderInformation.Transmission = reader.ReadInt32();
				HeaderInformation.Efficiency = reader.ReadInt16();
				HeaderInformation.Increments = reader.ReadInt32();
				HeaderInformation.CalibrationValue = reader.ReadInt32();
				HeaderInformation.Size = reader.ReadInt16();
				
				// All 15 type/ID slots are read even when Size is smaller, so the data always
				// starts at the same offset; later code uses only the first Size slots.
				for (Int32 i = 0; i < ScrewingDataConstants.NoOfScrewingDataTypes; i++)
				{
					HeaderInformation.Items[i].itemType = reader.ReadInt16();
					HeaderInformation.Items[i].itemID = reader.ReadInt16();
				}

				// V1 tags add a length-prefixed block. RemainingBytes counts the 2-byte
				// TorqueShift, so only the rest is skipped. A value below 2 makes ReadBytes throw,
				// and the method then returns false.
				if (HeaderInformation.Tag != ScrewingDataConstants.V0GraphHeaderTag && HeaderInformation.Tag != ScrewingDataConstants.V0ViewGraphHeaderTag)
				{
					HeaderInformation.RemainingBytes = reader.ReadInt32();
					HeaderInformation.TorqueShift = reader.ReadInt16();
					reader.ReadBytes(HeaderInformation.RemainingBytes - 2);
				}
			}
			catch (Exception exc)
			{
				if (Debugger.IsAttached)
				{
					MessageBox.Show(exc.Message);
				}
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Returns the width of one sample row in 16-bit words: one per header item and two for the
		/// standard Angle item. For example, Torque, Angle and Speed give 4 words, that is 8 bytes.
		/// </summary>
		private UInt16 ScrewingDataLengthInWords()
		{
			UInt16 len = 0;

			for (Int32 i = 0; i < HeaderInformation.Size; i++)
			{
				if (IsAngleCurveItem(i))
				{
					len++; // current angle motor is a DWORD
				}
				len++;
			}

			return len;
		}
		
		private Boolean IsAngleCurveItem(Int32 i)
		{
            return HeaderInformation.Items[i].itemType == (Int16)ScrewingDataItemTypes.itStandardCurveItem
                && HeaderInformation.Items[i].itemID == (Int16)ScrewingDataConvertItems.Angle;
        }
		
		private Boolean GetPoints(BinaryReader reader, TorqueUnits unit)
		{
			Int64 baseAngle = 0;
			Int64 baseAngleSensor1 = 0;
			Double x = 0;

			UInt16 screwingDataLengthInWords = ScrewingDataLengthInWords();

            try
            {
                // One AngleDivisor of raw counts maps to 360 degrees; Increments 1000 with
                // Transmission 250 gives 1000 * 2.5 * 4 = 10000.
                AngleDivisor = HeaderInformation.Increments * (HeaderInformation.Transmission / 100.0) * 4.0;
                
				TorqueConversionFactor = CalculateTorqueConversionFactor(unit);
				
				// Reading Length needs a seekable stream; on any other stream the exception lands
				// in the catch below and the method returns false.
				while (reader.BaseStream.Position < reader.BaseStream.Length - (screwingDataLengthInWords * 2) )
				{
					for (Int32 i = 0; i < HeaderInformation.Size; i++)
					{
                        // Items are visited in header order and each reader consumes its own
                        // width, so this order must match the row layout in the file.
                        if (HeaderInformation.Items[i].itemType == (Int16)ScrewingDataItemTypes.itStandardCurveItem)
						{
							ReadStandardCurveValues(reader, i, x, ref baseAngle, ref baseAngleSensor1);
						}
						else
						{
							ReadSpecialCurveValues(reader, i, x);
						}
					}

					// standard resolution is 25 ms
					x += 25 * screwingDataLengthInWords;
				}
			}
            catch
			{
				return false;
			}

			// MinCurrent is never above 0, so this pushes it 10% further down, for example from
			// -2.0 to -2.2. It runs only after a complete read.
			MinCurrent += MinCurrent / 10;
	
			return true;
		}
		
		/// <summary>
		/// Reads one standard item value, converts it and appends it at xValue. The Angle and
		/// AngleMeasUnit1 baselines come by ref from GetPoints, so they persist across rows.
		/// </summary>
		private void ReadStandardCurveValues(BinaryReader r, Int32 i, Double xValue, ref Int64 baseAngle,  ref Int64 baseAngleSensor1)
		{
			Int32 rawAngle;
			Double yValue;
			Int32 intVal;
			Int64 angle;
			
            switch ((ScrewingDataConvertItems)HeaderInformation.Items[i].itemID)
			{
				case ScrewingDataConvertItems.Speed:
						yValue = ConvertSpeed(r.ReadInt16());
						Speed.Add(xValue, yValue);
						HasSpeedCurve = true;
						if (yValue > MaxSpeed)
						{
							MaxSpeed = yValue;
						}
						if (yValue < MinSpeed)
						{
							MinSpeed = yValue;
						}
					break;
				
				case ScrewingDataConvertItems.Torque:
						// Every torque item uses the shared TorqueConversionFactor; raw 5000 with
						// a factor of 0.0002 gives 1.0.
						yValue = r.ReadInt16() * TorqueConversionFactor;
						Torque.Add(xValue, yValue);
						HasTorqueCurve = true;
						if (MinTorque > yValue)
						{
							MinTorque = yValue;
						}
						if (yValue > MaxTorque)
						{
							MaxTorque = yValue;
						}
					break;
				
				case ScrewingDataConvertItems.Angle:
						rawAngle = r.ReadInt32();

						if (IsFirstAngleValue)
						{
							IsFirstAngleValue = false;
							baseAngle = rawAngle;
						}

						// The angle is the count difference from the first sample, turned into
						// degrees and negated. With AngleDivisor 10000, a first raw of 5000 and a
						// later raw of 7500, the result is -90.
						angle = Round(-360 * ((rawAngle - baseAngle) / AngleDivisor));

						if (MaxAngle < angle)
						{
							MaxAngle = angle;
						}
						if (MinAngle > angle)
						{
							MinAngle = angle;
						}

						Angle.Add(xValue, angle);
						HasAngleCurve = true;
					break;
				
				case ScrewingDataConvertItems.Position:
						intVal = r.ReadInt16();
						// Position stays raw, and only its maximum is tracked.
						Position.Add(xValue, intVal);
						HasPositionCurve = true;
						if (intVal > MaxPosition)
						{
							MaxPosition = intVal;
						}
					break;
				
				case ScrewingDataConvertItems.Current:
						// Current is scaled by 1/1000, so raw 1500 gives 1.5.
						yValue = r.ReadInt16() / 1000d;
						if (MinCurrent > yValue) MinCurrent = yValue;
						if (MaxCurrent < yValue) MaxCurrent = yValue;
						Current.Add(xValue, yValue);
						HasCurrentCurve = true;
					break;
				
				case ScrewingDataConvertItems.Temperature:
						// Temperature is scaled by 1/10, and only its maximum is tracked.
						yValue = r.ReadInt16() / 10d;
						Temperature.Add(xValue, yValue);
						HasTemperatureCurve = true;
						if (MaxTemp < yValue) MaxTemp = yValue;
					break;
				
				case ScrewingDataConvertItems.Error:
						// Error and CoilTemp values are read and dropped so that the following
						// items stay aligned.
						r.ReadInt16();
					break;
				
				case ScrewingDataConvertItems.CoilTemp:
						r.ReadInt16();
					break;
				
				case ScrewingDataConvertItems.TorqueMeasUnit1:
					yValue = r.ReadInt16() * TorqueConversionFactor;
					TorqueMeasUnit1.Add(xValue, yValue);
					HasTorqueMeasUnit1Curve = true;
					if (MinTorqueMeasUnit1 > yValue) MinTorqueMeasUnit1 = yValue;
					if (MaxTorqueMeasUnit1 < yValue) MaxTorqueMeasUnit1 = yValue;
					break;
						
				case ScrewingDataConvertItems.AngleMeasUnit1:
						rawAngle = r.ReadInt32();

						if (IsFirstAngleValueSensor1)
						{
							// The flag is set on the first sample only, which is enough because it
							// stays true until Reset.
							HasAngleMeasUnit1Curve = true;
							IsFirstAngleValueSensor1 = false;
							baseAngleSensor1 = rawAngle;
						}

						angle = Round(-360 * ((rawAngle - baseAngleSensor1) / AngleDivisor));

						if (MaxAngleMeasUnit1 < angle)
						{
							MaxAngleMeasUnit1 = angle;
						}
						if (MinAngleMeasUnit1 > angle)
						{
							MinAngleMeasUnit1 = angle;
						}
						AngleMeasUnit1.Add(xValue, angle);
					break;
				
				case ScrewingDataConvertItems.EffectedTorqueMotor:
						yValue = r.ReadInt16() * TorqueConversionFactor;
						TorqueMotor.Add(xValue, yValue);
						HasTorqueMotorCurve = true;
						if (MinTorqueMotor > yValue) MinTorqueMotor = yValue;
						if (MaxTorqueMotor < yValue) MaxTorqueMotor = yValue;
					break;
				
				case ScrewingDataConvertItems.CurrentAngleMotor:
						rawAngle = r.ReadInt32();

						// The motor angle keeps its own flag and base, separate from the
						// standard Angle item.
						if (IsFirstAngleValueMotor)
						{
							IsFirstAngleValueMotor = false;
							// Unlike Angle, the baseline here is the rounded absolute angle, and
							// the result is a difference of rounded values. With AngleDivisor
							// 10000, a first raw of 5000 gives a base of 180; a later raw of 7500
							// gives 270 - 180 = 90, negated to -90.
							BaseAngleMotor = Round((rawAngle / AngleDivisor) * 360.0);
						}

						angle = 1 * Round((rawAngle / AngleDivisor) * 360.0) - BaseAngleMotor;
						angle *= -1;

						if (MaxAngleMotor < angle)
						{
							MaxAngleMotor = angle;
						}
						if (MinAngleMotor > angle)
						{
							MinAngleMotor = angle;
						}
						
						AngleMotor.Add(xValue, angle);
						HasAngleMotorCurve = true;
					break;

                
				case ScrewingDataConvertItems.TorqueMeasUnit2:
						yValue = r.ReadInt16() * TorqueConversionFactor;
						TorqueMeasUnit2.Add(xValue, yValue);
						HasTorqueMeasUnit2Curve = true;					
						if (MinTorqueMeasUnit2 > yValue) MinTorqueMeasUnit2 = yValue;
						if (MaxTorqueMeasUnit2 < yValue) MaxTorqueMeasUnit2 = yValue;
					break;
				
				case ScrewingDataConvertItems.AngleMeasUnit2:
						rawAngle = r.ReadInt32();

						if (IsFirstAngleValueSensor2)
						{
							IsFirstAngleValueSensor2 = false;
							// Same scheme as the motor angle, with its own flag and baseline
							// field.
							BaseAngleSensor2 = Round((rawAngle / AngleDivisor) * 360.0);
						}

						angle = 1 * Round((rawAngle / AngleDivisor) * 360.0) - BaseAngleSensor2;
						angle *= -1;

						if (MaxAngleMeasUnit2 < angle)
						{
							MaxAngleMeasUnit2 = angle;
						}
						if (MinAngleMeasUnit2 > angle)
						{
							MinAngleMeasUnit2 = angle;
						}
						
						AngleMeasUnit2.Add(xValue, angle);
						HasAngleMeasUnit2Curve = true;
					break;
		     }
		}
		
		/// <summary>
		/// Handles every item whose type is not the standard curve type; IDs other than Extra1 to
		/// Extra5 are read as one word and dropped.
		/// </summary>
		private void ReadSpecialCurveValues(BinaryReader r, Int32 i, Double xValue)
		{
			Double yValue;
			Int16 shortValue;
            switch ((ScrewingDataSpecialItems)HeaderInformation.Items[i].itemID)
			{
				case ScrewingDataSpecialItems.Extra1:
					// Extra1 is scaled by 1/100, while Extra2 to Extra5 are stored as raw Int16
					// values.
					yValue = r.ReadInt16() / 100d;
					Extra1.Add(xValue, yValue);
					if (MaxExtra1 < yValue) MaxExtra1 = yValue;
					if (MinExtra1 > yValue) MinExtra1 = yValue;
					HasExtra1Curve = true;
					break;

				case ScrewingDataSpecialItems.Extra2:
					shortValue = r.ReadInt16();
					Extra2.Add(xValue, shortValue);
					if (MaxExtra2 < shortValue) MaxExtra2 = shortValue;
					if (MinExtra2 > shortValue) MinExtra2 = shortValue;
					HasExtra2Curve = true;
					break;

				case ScrewingDataSpecialItems.Extra3:
					shortValue = r.ReadInt16();
					Extra3.Add(xValue, shortValue);
					if (MaxExtra3 < shortValue) MaxExtra3 = shortValue;
					if (MinExtra3 > shortValue) MinExtra3 = shortValue;
					HasExtra3Curve = true;
					break;

				case ScrewingDataSpecialItems.Extra4:
					shortValue = r.ReadInt16();
					Extra4.Add(xValue, shortValue);
					if (MaxExtra4 < shortValue) MaxExtra4 = shortValue;
					if (MinExtra4 > shortValue) MinExtra4 = shortValue;
					HasExtra4Curve = true;
					break;

				case ScrewingDataSpecialItems.Extra5:
					shortValue = r.ReadInt16();
					Extra5.Add(xValue, shortValue);
					if (MaxExtra5 < shortValue) MaxExtra5 = shortValue;
					if (MinExtra5 > shortValue) MinExtra5 = shortValue;
					HasExtra5Curve = true;
					break;

				default:
					r.ReadInt16();
					break;
			}
		}
		
		/// <summary>
		/// Returns the converted speed value: raw * 2.5 /
		/// (Transmission/100), negated and rounded. For example, raw 100 with Transmission 250
		/// gives -100.
		/// </summary>
		private Int64 ConvertSpeed(Int16 value)
		{
			return Round(value * 2.5 / (HeaderInformation.Transmission / (double)100) ) * -1;
		}
		
		/// <summary>
		/// Combines Transmission, Efficiency, the unit factor, CalibrationValue and a power-of-two
		/// shift. Transmission 250, Efficiency 80, unit 0, CalibrationValue 1000 and TorqueShift 0
		/// give 2.5 * 0.8 * 1.0 / 10000 = 0.0002. A unit outside the table throws, and GetPoints
		/// turns that into false.
		/// </summary>
		private Double CalculateTorqueConversionFactor(TorqueUnits unit)
		{			
			return (HeaderInformation.Transmission / 100.0) 
				* (HeaderInformation.Efficiency / 100.0) 
				* ScrewingDataConstants.TorqueFactors[(Int32)unit] 
				/ ( HeaderInformation.CalibrationValue * 10.0 ) 
				/ Math.Pow(2.0, HeaderInformation.TorqueShift);
		}

		/// <summary>
		/// Rounds half away from zero: 2.5 gives 3 and -2.5 gives -3, while values between -0.5 and
		/// 0.5 give 0 because the cast truncates.
		/// </summary>
		private static Int64 Round(Double val)
		{
			return val > 0 ? (Int64)(val + 0.5) : (Int64)(val - 0.5);
		}
		#endregion
	}

}
