/*
 * Holds one AST device record as Ast11Link and Ast12Link fill it. StartedAt is a parsed DateTime.
 * Every other field is the device's text after trimming, or empty when its column or header is
 * missing.
 */
using System;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class AstResult
    {
        public DateTime StartedAt { get; set; }
        public string AstResultCode { get; set; }
        public string ProcessTime { get; set; }
        public string Torque1 { get; set; }
        public string Torque2 { get; set; }
        public string Torque3 { get; set; }
        public string Angle1 { get; set; }
        public string Angle2 { get; set; }
        public string Angle3 { get; set; }
        public string TorqueNok { get; set; }
        public string AngleNok { get; set; }
    }
}
