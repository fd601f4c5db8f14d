using System.Collections.Generic;
using Norlerex.FileFormats.Core.Standard.Model.Parameters;
using Norlerex.FileFormats.Core.Standard.Model.Series;

namespace Norlerex.FileFormats.Core.Standard.Model
{
    /// <summary>
    /// One measurement read from a file: its series, header, hardware data and process data.
    /// </summary>
    public interface IMeasurementContainer
    {
        string ContainerName { get; set; }
        byte[] RawData { get; }
        List<MeasuredSerie> MeasuredSeries { get; }
        HeaderInformation HeaderInformation { get; }
        HardwareInformation HardwareInformation { get; }
        List<ProcessDataSet> ProcessData { get; }
        void AddSerie(MeasuredSerie serie);
    }

    public class MeasurementContainer : IMeasurementContainer
    {
        /// <summary>
        /// Keeps the name and the original file content next to the read values.
        /// </summary>
        public MeasurementContainer(string containerName, byte[] rawData)
        {
            ContainerName = containerName;
            RawData = rawData;
        }

        public string ContainerName { get; set; }
        public byte[] RawData { get; }
        public List<MeasuredSerie> MeasuredSeries { get; } = new List<MeasuredSerie>();
        public HeaderInformation HeaderInformation { get; } = new HeaderInformation();
        public HardwareInformation HardwareInformation { get; } = new HardwareInformation();
        public List<ProcessDataSet> ProcessData { get; } = new List<ProcessDataSet>();

        public void AddSerie(MeasuredSerie serie)
        {
            MeasuredSeries.Add(serie);
        }
    }

    public class HardwareInformation
    {
        public string ScrewDriverClearName { get; set; }
        public decimal TorqueMaximalInNewtonMetre { get; set; }
        public decimal SamplingTimeInMillisecondsBetweenTwoDiscreteValues { get; set; }
    }

    /// <summary>
    /// Named header values in the order they were added; adding a name again replaces its value.
    /// </summary>
    public class HeaderInformation
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Image of the screw type (PNG bytes), or null.
        /// </summary>
        public byte[] ImageToDisplay { get; set; }

        public void Add(string name, object value)
        {
            Values[name] = value;
        }

        public bool DoesValueExist(string name)
        {
            return Values.ContainsKey(name);
        }

        public T GetValue<T>(string name)
        {
            return (T)Values[name];
        }
    }
}
