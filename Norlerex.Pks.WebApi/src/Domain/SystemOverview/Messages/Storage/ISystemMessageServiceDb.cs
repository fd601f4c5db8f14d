/*
 * Storage contract for system messages: fetch one by id, list all, delete all, insert one, and
 * count those since a given day.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage
{
    public interface ISystemMessageServiceDb
    {

        PossibleSystemMessageDb Get(int systemMessageId);

        List<PossibleSystemMessageDb> GetAll();

        void DeleteAll();

        void Insert(PossibleSystemMessageDb newMessage);

        int MessageCountSince(DateTime sinceThisDay);
    }
}
