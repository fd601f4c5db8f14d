/*
 * Text, buttons, image and screen position for a message shown during a sequence. CloneWitoutImage
 * copies everything except image data: a non-empty Image becomes the marker text true, and a null
 * or empty one becomes null, so Sequence.CloneWithOptionalImages can later swap the marker for a
 * URL.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences
{
    [MessagePackObject]
    public class DisplayedMessage
    {
        [Key(0)]
        public string TextBody { get; set; }

        [Key(1)]
        public string Title { get; set; }

        [Key(2)]
        public string ConfirmButtonText { get; set; }

        [Key(3)]
        public string CancelButtonText { get; set; }

        [Key(4)]
        public string Image { get; set; }

        [Key(5)]
        public ScreenPosition ScreenPosition { get; set; }
        
        public DisplayedMessage CloneWitoutImage()
        {
            var message =  new DisplayedMessage();
            message.TextBody = TextBody;
            message.Title = Title;
            message.ConfirmButtonText = ConfirmButtonText;
            message.CancelButtonText = CancelButtonText;
            message.ScreenPosition = ScreenPosition;
            if(!string.IsNullOrEmpty(Image))
                message.Image = "true";
            return message;
        }
    }
}
