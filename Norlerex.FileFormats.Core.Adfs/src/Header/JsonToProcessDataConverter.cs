/*
 * Converts JSON text into a tree of ProcessDataSet entries, with one top-level entry per property
 * of each top-level object. Non-empty objects and multi-element arrays become entries whose Value
 * is a list of child entries. Scalars keep their text. A property whose value is JSON object text
 * is expanded one level into key/value entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.FileFormats.Core.Standard.Model.Parameters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Norlerex.FileFormats.Core.Adfs.Header
{
    public class JsonToProcessDataConverter
    {
        private readonly string JsonData;

        public JsonToProcessDataConverter(string jsonData)
        {
            JsonData = jsonData;
        }

        public List<ProcessDataSet> GetDataSet()
        {
            // Wrapping the text in brackets lets the input be one object or several
            // comma-separated objects. Elements that are not objects are skipped.
            JArray jArray = JArray.Parse("[" + JsonData + "]");

            var datasets = new List<ProcessDataSet>();
            foreach (JToken child in jArray)
            {
                if (child is JObject unitSetObject)
                {
                    foreach (KeyValuePair<string, JToken> unitSetProperty in unitSetObject)
                    {
                        datasets.Add(GetDataSet(unitSetProperty.Key, unitSetProperty.Value));
                    }
                }
            }

            return datasets;
        }

        private static ProcessDataSet GetDataSet(string key, JToken content)
        {
            ProcessDataSet dataSet = new ProcessDataSet();

            // A token becomes a group when it has more than one child or is a non-empty object.
            // Its children get an empty key, so their names come from the branches below. For
            // {"A":{"B":{"x":1}}}, A becomes a group, and its property B has a single child, so B
            // reaches the JProperty branch and is expanded into the entry x.
            if ((content.Children()).Count() > 1 || (content is JObject && content.HasValues))
            {
                dataSet.TextIdentifier = key;

                List<ProcessDataSet> childDataSet = new List<ProcessDataSet>();
                foreach (JToken child in content.Children())
                {
                    childDataSet.Add(GetDataSet("", child));
                }

                dataSet.Value = childDataSet;
            }
            else if (content is JProperty jProperty)
            {
                dataSet.TextIdentifier = jProperty.Name;
                string propertyValue = jProperty.Value.ToString().Trim();

                dataSet.Value = propertyValue;
                // The object's text is checked here, including the text of a nested object's
                // ToString, which is why the nested case above expands.
                if (IsJson(propertyValue))
                {
                    ConvertJsonToProcessDatasetList(jProperty, dataSet);
                }
            }
            else if (content is JValue jValue)
            {
                // The name comes from the parent property when there is one, so {"A":5} yields
                // entry A with value "5". Array elements keep the passed key.
                dataSet.TextIdentifier = (jValue.Parent as JProperty)?.Name ?? key;
                dataSet.Value = jValue.Value?.ToString();
            }
            else
            {
                // Reached, for example, by an empty object or by an empty or one-element array.
                // These are reported by their JSON path with a fixed text.
                dataSet.TextIdentifier = content.Path;
                dataSet.Value = "Unknown Value";
            }

            return dataSet;
        }

        private static void ConvertJsonToProcessDatasetList(JProperty jProperty, ProcessDataSet ds)
        {
            try
            {
                List<ProcessDataSet> mth = new List<ProcessDataSet>();
                // Only JsonSerializationException is caught, which keeps the plain text already
                // stored in Value; other exceptions reach the caller.
                Dictionary<string, dynamic> values = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(jProperty.Value.ToString());
                foreach (KeyValuePair<string, dynamic> keyValuePair in values)
                {
                    mth.Add(new ProcessDataSet() { TextIdentifier = keyValuePair.Key, Value = keyValuePair.Value });
                }

                ds.Value = mth;
            }
            catch (JsonSerializationException e)
            {
                //value is not Json
            }
        }

        /// <summary>
        /// A text check only: {"a":1} passes, while {} fails because it has no quote-colon pair.
        /// </summary>
        private static bool IsJson(string propValue)
        {
            return propValue.StartsWith("{", StringComparison.InvariantCultureIgnoreCase) && propValue.Contains("\":") &&
                   propValue.EndsWith("}", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
