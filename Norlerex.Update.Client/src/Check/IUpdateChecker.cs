/*
 * Contract for getting an update status and the URL it comes from.
 */
using Norlerex.Update.Client.Model;
using System;

namespace Norlerex.Update.Client.Check
{
    public interface IUpdateChecker
    {
        UpdateResult GetStatus();
        Uri GetUpdateUrl();
    }
}
