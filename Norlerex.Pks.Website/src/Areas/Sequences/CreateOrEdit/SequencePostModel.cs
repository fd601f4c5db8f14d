/*
 * Shapes the data posted to create or edit a sequence: the sequence-level settings and
 * part-unlocking rule, plus an ordered list of step entries. Each step carries its type, its world
 * and image positions, a message, template choices and program numbers. Members the request leaves
 * out keep their defaults: null for the nullable ones, and zero or the zero-valued enum member for
 * the rest.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Areas.Sequences.CreateOrEdit
{
    public sealed class SequencePostModel
    {
        /// <summary>
        /// Starting with an empty list means a request that sends no steps ends up with an empty
        /// list, not null.
        /// </summary>
        public SequencePostModel()
        {
            SequenceSteps = new List<SequenceStepPostModel>();
        }

        public int? SequenceIdentifier { get; set; }
        public int? SequenceNumber { get; set; }
        public string? ProductName { get; set; }
        public PositionMode PositionMode { get; set; }
        public OperatingMode SequenceIsValidForOperationMode { get; set; }
        public bool EnableToolBoxSupport { get; set; }
        public List<string>? ProductImages { get; set; }
        public bool ShouldOverWriteDefaultTemplate { get; set; }
        public PartSensorUsage PartSensorUsage { get; set; }
        public DefaultTemplates DefaultTemplate { get; set; }
        public PartUnlockingBehaviour PartUnlockingBehaviour { get; set; }
        public List<SequenceStepPostModel> SequenceSteps { get; set; }
    }

    public sealed class SequenceStepPostModel
    {
        public StepType StepType { get; set; }
        public string? DisplayName { get; set; }
        public WorldPosition? WorldPosition { get; set; }
        public ImagePosition? ImagePosition { get; set; }
        public DefaultTemplates OverwriteDefaultTemplate { get; set; }
        public DisplayedMessage? DisplayedMessage { get; set; }
        public bool ShouldOverWriteDefaultTemplate { get; set; }
        public int? ScrewdriverProgrammToUse { get; set; }
        public int? ToolboxProgrammToUse { get; set; }
        /// <summary>
        /// This is a plain int, so an omitted value binds as 0.
        /// </summary>
        public int UseImageAtPosition { get; set; }
    }
}
