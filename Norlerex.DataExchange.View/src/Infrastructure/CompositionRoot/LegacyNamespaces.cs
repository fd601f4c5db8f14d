// Older name of Norlerex.FileFormats.Core.Adfs under which the composition root imports the ADFS format.
namespace Norlerex.FileFormats.Adfs { }
