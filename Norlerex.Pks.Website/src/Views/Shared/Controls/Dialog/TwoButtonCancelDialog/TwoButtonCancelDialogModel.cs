/*
 * Holds the values a view uses to render a two-button dialog: id, header, content, action name,
 * and the button's type, icon, text and post flag.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Pks.Website.Views.Shared.Controls.Dialog.TwoButtonCancelDialog
{
	public sealed class TwoButtonCancelDialogModel
	{
		public string Id { get; set; }
		public string Header { get; set; }
		public string Content { get; set; }
		public string ActionName { get; set; }
		public ButtonType ButtonType { get; set; }
		public string IconName { get; set; }
		public string ButtonText { get; set; }
		public bool Post { get; set; }
	}
}
