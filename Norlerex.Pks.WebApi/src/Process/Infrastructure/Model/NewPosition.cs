/*
 * Wraps the WorldPosition that is published as an event right after a switch to position
 * detection.
 */
using System.Security.Cryptography;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model
{
    public class NewPosition
    {
        public WorldPosition WorldPosition { get; set; }
    }
}
