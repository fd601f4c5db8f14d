/*
 * One final value record with id, date and status; FileContent is skipped by Newtonsoft.Json
 * serialization.
 */
using System;
using Newtonsoft.Json;

namespace Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model
{
    public class FinalValue
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public ComponentStatus Status { get; set; }

        [JsonIgnore] public string FileContent { get; set; }
    }
}
