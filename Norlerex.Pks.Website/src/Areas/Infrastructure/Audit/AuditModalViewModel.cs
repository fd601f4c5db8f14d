/*
 * Carries which audit modal to open, plus a sequence id that may be null.
 */
namespace Norlerex.Pks.Website.Areas.Infrastructure.Audit
{
    public sealed class AuditModalViewModel
    {
        public AuditModalTypes ModalType { get; set; }

        public int? SequenceId { get; set; }
    }
}
