namespace Norlerex.Pks.Website.Areas.Sequences.Delete.Models;

public class DeleteSequenceViewModel
{
    public int SequenceIdentifier { get; set; }

    // Must equal the upper-case translation of "DeleteMoniker" to pass validation.
    public string ConfirmDeleteAction { get; set; }
}
