/*
 * A background loop samples the temperature channel, converts raw counts to degrees Celsius and
 * smooths the result. CalculateCompensatedDigitValue then scales sensor digits by that smoothed
 * temperature. ActualTemperature stays at 0 until StartAquireTemperature has run at least one
 * read.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Infrastructure.Configuration.AppSettings;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.TemperatureMeasurement
{
    /// <summary>
    /// If the tool heats up, the hall sensor in the tool needs can shift its
    /// temperarute coefficient dependend setpoint.
    /// 
    ///  This class aquires the ambient temperature calls it the
    /// "actual temperature" and  calculates the digit difference  between the "teach temperature" and the actual temperature
    ///</summary>
    public class TemperatureCompensation : ITemperatureCompensation
    {
        private readonly IAnalogInputs          AnalogInputs;
        private double? LastReadTemperatureValue;
        private readonly int ReadTemperatureIntervalInMilliseconds;

        private const double TeachTemperature = 25.0;
        private const double TemperatureThatIndicatesAFailureFromHardware = 75.0;

        public double ActualTemperature { get; private set; }

        public TemperatureCompensation(IAnalogInputs analogInputs,
                                       IAppSettingsConfiguration appSettingsConfiguration)
        {
            AnalogInputs = analogInputs;
            ReadTemperatureIntervalInMilliseconds = appSettingsConfiguration.TemperatureReadIntervalSec * 1000;
        }

        public int CalculateCompensatedDigitValue(int digits)
        {
            // Temperatures above 75 °C bypass compensation, and the digits are returned unchanged.
            if (ActualTemperature > TemperatureThatIndicatesAFailureFromHardware)
                return digits;

            var gradCelsTemperatureDifference = ActualTemperature - TeachTemperature;

            var temperatureCompensation = 0.0001;
            var exceedTemperatureMalus = 1;
            var result = temperatureCompensation * gradCelsTemperatureDifference;
            // Divides by 1 + 0.0001 × (T − 25). At 45 °C the divisor is 1.002, so 2000 digits
            // become 1996.008, rounded to 1996. At 25 °C the value is unchanged.
            return Convert.ToInt32(Math.Round(digits/(result+exceedTemperatureMalus)));
        }

        public void StartAquireTemperature() => StartAquireTemperature(PoolingTimes.WaitForPoolingAfterStart);

        public void StartAquireTemperature(int sleepTime)
        {
             Task.Factory.StartNew(async () =>
                       {
                           Thread.Sleep(sleepTime);

                           while (true)
                           {
                               // Exceptions from a read are not caught here, so a single failure
                               // ends the loop.
                               await AquireTemperature();

                               await Task.Delay(ReadTemperatureIntervalInMilliseconds);
                           }
                       });
        }

        private async Task AquireTemperature()
        {
            var digit = await AnalogInputs.ReadAnalogInput(AnalogInputChannels.AnalogIn3_Temperature,false);
            var tempGrad = GetGradCelsius(digit);

            // On the first sample the previous value is seeded with the current reading, so the
            // first ActualTemperature equals that reading.
            if (!LastReadTemperatureValue.HasValue)
                LastReadTemperatureValue = tempGrad;

            // Weights the previous reading at 25% and the current one at 75%: readings of 40 then
            // 20 give 0.25×40 + 0.75×20 = 25. The value stored for the next pass is the unsmoothed
            // reading, not this result.
            ActualTemperature = (LastReadTemperatureValue.Value * 0.25) + (tempGrad * 0.75);
            LastReadTemperatureValue = tempGrad;
        }

        private static double GetGradCelsius(int rawValue)
        {
            var voltValue = ConvertRawAnalogValueToVolt(rawValue);
            return VoltToGradC(voltValue);
        }

        private static double ConvertRawAnalogValueToVolt(int rawValue)
        {
            // Maps a count from 0 to 4095 linearly onto 0 to 1.8 V.
            return (1.8 * (rawValue / 4095.0));
        }

        private static double VoltToGradC(double value)
        {
            // The input is converted to millivolts first. For example, 1.0 V gives −120.84 +
            // 189.69 ≈ 68.85 °C, and a higher voltage means a lower temperature.
            return (-0.120841949417267 * value * 1000.0) + 189.691602224846;
        }
    }
}
