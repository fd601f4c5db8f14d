/*
 * Request body that SequenceService.InsertImage posts to add one image to a sequence at an index.
 */
namespace Norlerex.Pks.Services.Hardware.Sequences.Model
{
    public class SequenceImageInsert
    {
        public int SequenceId { get; set; }
        public int Index { get; set; }
        public string Image { get; set; }
    }
}
