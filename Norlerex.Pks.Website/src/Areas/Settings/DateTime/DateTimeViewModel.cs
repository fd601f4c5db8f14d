/*
 * Form model for the date and time page. The setting constructor copies one DateTime into separate
 * date and time fields, and ToDateTimeSetting joins them again while passing the stored mode
 * through unchanged.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Website.Areas.Settings.DateTime
{
    public sealed class DateTimeViewModel
    {
        /// <summary>
        /// Set only by the setting constructor; an instance from the parameterless constructor, as
        /// model binding creates, keeps the enum default here and a null ShowAuditButtonInfo.
        /// </summary>
        private readonly DateTimeMode Mode;

        public DateTimeViewModel()
        {
        }

        public DateTimeViewModel(DateTimeSetting dateTimeSetting) : this()
        {
            SystemDate = dateTimeSetting.CurrentDateTime;
            SystemTime = dateTimeSetting.CurrentDateTime;
            Mode = dateTimeSetting.DateTimeSetBy;
            ShowAuditButtonInfo = new Mvc.Core.Extensions.HtmlHelper.ModalIconButtonInfo("AuditModalButtonLabel", Mvc.Core.Extensions.HtmlHelper.Model.ButtonType.Info, "", "AuditModal");
        }

        [LocalizedDisplayName("CommonDate"), DataType(DataType.Date), UIHint("DateTime"), Required]
        public System.DateTime SystemDate { get; set; }

        [LocalizedDisplayName("CommonTime"), DataType(DataType.Time), UIHint("Time"), Required]
        public System.DateTime SystemTime { get; set; }

        [LocalizedDisplayName("AuditModalButtonLabel")]
        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        public DateTimeSetting ToDateTimeSetting()
        {
            var result = new DateTimeSetting();
            // Takes the day from SystemDate and the clock time from SystemTime: a SystemDate at
            // 08:00 and a SystemTime at 14:30 on another day give SystemDate's day at 14:30.
            result.CurrentDateTime = SystemDate.Date + SystemTime.TimeOfDay;
            result.DateTimeSetBy = Mode;
            return result;
        }
    }
}
