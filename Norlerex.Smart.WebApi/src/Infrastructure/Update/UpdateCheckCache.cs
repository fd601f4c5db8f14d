/*
 * Process-wide static state for update checks: UpdateResult starts as a new instance,
 * LastTimeUpdateChecked at DateTime.MinValue and CanUpdateServerBeReached false.
 */
using Norlerex.Update.Client.Model;
using System;

namespace Norlerex.Smart.WebApi.Infrastructure.Update;

public static class UpdateCheckCache
{
    static UpdateCheckCache()
    {
        UpdateResult = new UpdateResult();
    }

    public static UpdateResult UpdateResult { get; set; }
    public static DateTime LastTimeUpdateChecked { get; set; }
    public static bool CanUpdateServerBeReached { get; set; }
}
