/*
 * Holds the update page's lock and permission flags and client identifier; ToString leaves out
 * IsUpdateAllowed.
 */
namespace Norlerex.Pks.Website.Areas.Settings.Update
{
    public class UpdateViewModel
    {
        public bool IsUpdateUnlocked { get; set; }

        public bool IsUpdateAllowed { get; set; }

        public string ClientId { get; set; }

        public override string ToString()
        {
            return string.Format("UpdateUnlocked: {0}, ClientId: {1}", IsUpdateUnlocked, ClientId);
        }
    }
}
