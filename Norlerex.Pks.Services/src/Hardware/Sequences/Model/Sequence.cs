/*
 * Defines a sequence as a MessagePack-keyed object with identity, mode settings, default templates
 * and an ordered list of steps. CloneWithOptionalImages builds a copy in which product images and
 * message-step images become URLs on the IP address from the network setting, port 8081, so image
 * data is replaced by links. Steps other than show-message steps, and the nested settings objects,
 * are shared with the original instead of copied.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model
{
    [MessagePackObject]
    public class Sequence
    {
        /// <summary>
        /// Both lists start empty, so SequenceSteps.Count and Add work on a new instance unless a
        /// caller later assigns null.
        /// </summary>
        public Sequence()
        {
            SequenceSteps = new List<ISequenceStep>();
            ProductImages = new List<string>();
        }

        [Key(0)]
        public int? SequenceIdentifier { get; set; }

        [Key(1)]
        public int? SequenceNumber { get; set; }

        [Key(2)]
        public string ProductName { get; set; }

        [Key(3)]
        public Settings.SequenceSettings.Model.OperatingMode SequenceIsValidForOperationMode { get; set; }

        [Key(4)]
        public bool EnableToolBoxSupport { get; set; }

        [Key(5)]
        public PositionMode PositionMode { get; set; }

        [Key(6)]
        [Obsolete("No longer used. Images are stored in SequenceImages - do not remove")]
        public List<string> ProductImages { get; set; }

        [Key(7)]
        public PartUnlockingBehaviour PartUnlockingBehaviour { get; set; }

        [Key(8)]
        public DefaultTemplates DefaultTemplate { get; set; }

        [Key(9)]
        public List<ISequenceStep> SequenceSteps { get; set; }

        [Key(10)]
        public PartSensorUsage PartSensorUsage { get; set; }

        public Sequence CloneWithOptionalImages(NetworkSettingStatic network, int imageCount)
        {
            var clone = new Sequence();
            clone.SequenceIdentifier = this.SequenceIdentifier;
            clone.SequenceNumber = this.SequenceNumber;
            clone.ProductName = this.ProductName;
            clone.SequenceIsValidForOperationMode = this.SequenceIsValidForOperationMode;
            clone.EnableToolBoxSupport = this.EnableToolBoxSupport;
            clone.PositionMode = this.PositionMode;
            // Any existing ProductImages are dropped; only imageCount generated URLs are added,
            // for indexes 0 to imageCount minus 1, and none without a network setting.
            clone.ProductImages = new List<string>();

            // Example: with SequenceIdentifier 7 and imageCount 2 the URLs end in GetImage/7/0 and
            // GetImage/7/1; a null identifier leaves that path segment empty.
            for (var i = 0; network != null && i < imageCount; ++i)
            {
                var imageData =
                    $"http://{network.IpAddress}:8081/api/v1.0/sequences/GetImage/{this.SequenceIdentifier}/{i}";
                clone.ProductImages.Add(imageData);
            }

            // These objects are assigned by reference, so changing them on the clone changes the
            // original too.
            clone.PartUnlockingBehaviour = this.PartUnlockingBehaviour;
            clone.DefaultTemplate = this.DefaultTemplate;

            clone.PartSensorUsage = this.PartSensorUsage;

            // The loop index i is the step's position in the whole step list, and it is the index
            // used in the display-text image URL below.
            for (var i = 0; i < this.SequenceSteps.Count; ++i)
            {
                var raw = SequenceSteps[i];
                if (raw.StepType != StepType.ShowMessage)
                {
                    clone.SequenceSteps.Add(raw);
                    continue;
                }

                var message = (SequenceShowMessage) raw;
                // The copy carries the marker text true in Image when the original had an image,
                // so the check below sees a non-empty value.
                var adjustedMessage = message.CloneWitoutImage();
                // Without a network setting the marker stays in place; with one, a message step at
                // index 3 of sequence 7 gets a URL ending in GetImageForDisplayText/7/3.
                if (!string.IsNullOrEmpty(adjustedMessage.DisplayedMessage.Image) && network != null)
                {
                    adjustedMessage.DisplayedMessage.Image =
                        $"http://{network.IpAddress}:8081/api/v1.0/sequences/GetImageForDisplayText/{this.SequenceIdentifier}/{i}";
                }

                clone.SequenceSteps.Add(adjustedMessage);
            }

            return clone;
        }
    }
}
