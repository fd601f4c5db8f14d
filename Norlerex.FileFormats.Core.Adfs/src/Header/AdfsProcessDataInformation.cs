/*
 * Fills a measurement container's header information and process data from a converted ADFS file.
 * Process runs the header step first and the process-data step second. The header step adds
 * reflected property values, the process state, the error number and a display image. The
 * process-data step parses the file's JSON data set with JsonToProcessDataConverter. An exception
 * thrown in the header step ends Process before any process data are loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Norlerex.FileFormats.Core.Standard.Model.Series;
using Norlerex.FFS.Chart;
using Norlerex.FileFormats.Core.Standard.Model;
using Norlerex.FileFormats.Core.Standard.Model.Parameters;

namespace Norlerex.FileFormats.Core.Adfs.Header
{
    public class AdfsProcessDataInformation
    {
        private readonly ScrewingDataConverter FileContent;
        private readonly MeasurementContainer Container;

        public AdfsProcessDataInformation(ScrewingDataConverter fileContent, MeasurementContainer container)
        {
            FileContent = fileContent;
            Container = container;
        }

        public void Process()
        {
            LoadHeaderInformation();
            LoadProcessData();
        }

        private void LoadHeaderInformation()
        {
            if (FileContent.FileInfo != null)
            {
                // Every public property of the object is added under its own name with its current
                // value, read with the invariant culture.
                PropertyInfo[] fileInformation = (FileContent.FileInfo).GetType().GetProperties();

                foreach (PropertyInfo property in fileInformation)
                {
                    Container.HeaderInformation.Add(property.Name, property.GetValue(FileContent.FileInfo, BindingFlags.GetProperty, null, null, CultureInfo.InvariantCulture));
                }
            }

            if (FileContent.SoftwareVersionInfo != null)
            {
                PropertyInfo[] versionInformation = (FileContent.SoftwareVersionInfo).GetType().GetProperties();
                foreach (PropertyInfo property in versionInformation)
                {
                    Container.HeaderInformation.Add(property.Name, property.GetValue(FileContent.SoftwareVersionInfo, BindingFlags.GetProperty, null, null, CultureInfo.InvariantCulture));
                }
            }

            // Only a known state is written: true gives "TEXT_Prozess_iO" and false gives
            // "TEXT_Prozess_niO". A null state adds no TEXT_STATUS entry.
            if (FileContent.ProcessState.HasValue)
            {
                string processStateInformation = FileContent.ProcessState.HasValue && FileContent.ProcessState.Value == true
                                                    ? "TEXT_Prozess_iO"
                                                    : (FileContent.ProcessState != null && FileContent.ProcessState.Value != true)
                                                        ? "TEXT_Prozess_niO"
                                                        : string.Empty;
                Container.HeaderInformation.Add("TEXT_STATUS", processStateInformation);
            }

            // An error number of "0", or an empty one, counts as no error and is not added.
            if (!string.IsNullOrEmpty(FileContent.ErrorNumber) && FileContent.ErrorNumber != "0")
            {
                Container.HeaderInformation.Add("TEXT_ErrorNumber", FileContent.ErrorNumber);
            }

            // ProcessType exists only if one of the reflected objects above had a property of that
            // name, so this check must follow them. A value of 2 selects FlowPushScrewImage, and
            // any other value selects FlowFormScrewImage.
            if (Container.HeaderInformation.DoesValueExist("ProcessType"))
            {
                uint processType = Container.HeaderInformation.GetValue<uint>("ProcessType");

                if (processType == 2)
                {
                    Container.HeaderInformation.ImageToDisplay = Norlerex.FileFormats.Core.Resources.FlowPushScrewImage;
                }
                else
                {
                    Container.HeaderInformation.ImageToDisplay = Norlerex.FileFormats.Core.Resources.FlowFormScrewImage;
                }
            }
        }

        private void LoadProcessData()
        {
            string dataSetAsJson = FileContent.DataSet_JsonString;

            try
            {
                if (!string.IsNullOrEmpty(dataSetAsJson))
                {
                    var jsonConverter = new JsonToProcessDataConverter(dataSetAsJson);
                    List<ProcessDataSet> dataSets = jsonConverter.GetDataSet();
                    Container.ProcessData.AddRange(dataSets);
                }
            }
            catch (System.Exception e)
            {
                // A parsing failure becomes a single entry holding the exception message, so the
                // error shows in the process data instead of propagating.
                Container.ProcessData.Add(new ProcessDataSet() { TextIdentifier = "An error occured while getting process data:", Value = e.Message });
            }
        }
    }
}
