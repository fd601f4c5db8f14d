/*
 * Carries which audit modal type a view should request.
 */
namespace Norlerex.Smart.Website.Areas.Infrastructure.Audit
{
    public sealed class AuditModalViewModel
    {
        public AuditModalTypes ModalType { get; set; }
    }
}
