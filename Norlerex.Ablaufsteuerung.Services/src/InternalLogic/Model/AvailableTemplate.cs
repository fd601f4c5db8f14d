/*
 * One template offered by the remote API, with its id and translated name.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class AvailableTemplate
    {
        public string TemplateId { get; set; }

        public string TemplateNameTranslated { get; set; }
    }
}
