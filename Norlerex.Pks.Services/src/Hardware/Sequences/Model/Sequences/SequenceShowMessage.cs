/*
 * Message step of a sequence, whose StepType always returns ShowMessage. Besides the displayed
 * message it holds a display name, image position, override template and image index.
 * CloneWitoutImage gives Sequence.CloneWithOptionalImages a copy whose message image is reduced to
 * a marker.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences
{
    [MessagePackObject]
    public class SequenceShowMessage : ISequenceStep
    {
        [Key(0)]
        public StepType StepType => StepType.ShowMessage;

        [Key(1)]
        public bool ShouldOverWriteDefaultTemplate { get; set; }

        [Key(2)]
        public string DisplayName { get; set; }

        [Key(3)]
        public DisplayedMessage DisplayedMessage { get; set; }

        [Key(4)]
        public ImagePosition ImagePosition { get; set; }

        [Key(5)]
        public DefaultTemplates OverwriteDefaultTemplate { get; set; }

        [Key(6)]
        public int UseImageAtPosition { get; set; }
        
        /// <summary>
        /// Only DisplayedMessage is copied in depth, and it must not be null here; ImagePosition
        /// and OverwriteDefaultTemplate are shared references, and StepType needs no copy because
        /// it is fixed.
        /// </summary>
        public SequenceShowMessage CloneWitoutImage()
        {
            var message = new SequenceShowMessage();
            message.ShouldOverWriteDefaultTemplate = ShouldOverWriteDefaultTemplate;
            message.DisplayName = DisplayName;
            message.DisplayedMessage = this.DisplayedMessage.CloneWitoutImage();
            message.ImagePosition = ImagePosition;
            message.OverwriteDefaultTemplate = OverwriteDefaultTemplate;
            message.UseImageAtPosition = UseImageAtPosition;
            
            return message;
        }
    }
}
