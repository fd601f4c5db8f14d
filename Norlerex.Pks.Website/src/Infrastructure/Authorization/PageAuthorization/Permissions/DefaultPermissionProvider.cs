/*
 * Builds an in-memory permission table from CSV bytes supplied by a delegate at construction and
 * answers lookups by user group, or by group plus area plus controller. The constructor invokes
 * the delegate once. LoadItems parses each data row into a PermissionItem, then SetupData indexes
 * the items under every group flagged on them. GetItems(group) reads that index without locking.
 * The three-argument overload filters the group's list case-insensitively and memoizes the result
 * per composite key under SyncRoot.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Permissions
{
    public sealed class DefaultPermissionProvider : IPermissionProvider
    {
        /// <summary>
        /// Assigned only at the end of LoadItems, after indexing; Permissions wraps it in a new
        /// read-only view on each call.
        /// </summary>
        private IList<PermissionItem> PermissionItems;
        /// <summary>
        /// Filled only during construction; an item flagged for several groups sits in each of
        /// their lists, and a group with no items has no entry.
        /// </summary>
        private readonly Dictionary<UserGroup, IList<PermissionItem>> LookupItems = new Dictionary<UserGroup, IList<PermissionItem>>();
        /// <summary>
        /// Entries are added and never removed, so the cache grows with each distinct group, area
        /// and controller combination requested.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyCollection<PermissionItem>> CachedByGroups = new Dictionary<string, IReadOnlyCollection<PermissionItem>>();
        private readonly object SyncRoot = new object();

        public DefaultPermissionProvider(System.Func<byte[]> queryPermissionFilesContent)
        {
            // The delegate runs once here, so later changes to the permission file are not seen by
            // this instance.
            var content = queryPermissionFilesContent.Invoke();
            LoadItems(content);
        }

        public IReadOnlyCollection<PermissionItem> Permissions => new ReadOnlyCollection<PermissionItem>(PermissionItems);

        private void LoadItems(byte[] fileContent)
        {
            List<PermissionItem> items = new List<PermissionItem>();

            using (var memoryStream = new MemoryStream(fileContent))
            {
                using (var csvWorkBook = new CsvWorkBook(memoryStream))
                {
                    var rows = csvWorkBook.Sheets.GetWorkSheet("").Rows.ToList();

                    // Starts at 1 to skip the header row; a file holding only a header yields an
                    // empty table.
                    for (int i = 1; i < rows.Count; i++)
                    {
                        var row = rows[i];
                        // Columns are read by fixed position up to index 11, so every data row
                        // needs at least twelve cells or the list indexer throws.
                        var cells = row.Cells.ToList();

                        PermissionItem item = new PermissionItem();

                        item.Area = cells[0].StringValue;
                        item.ControllerBaseName = cells[1].StringValue;
                        item.ControllerExtension = cells[2].StringValue;
                        item.Action = cells[3].StringValue;
                        item.LanguageKey = cells[4].StringValue;
                        item.IconName = cells[5].StringValue;

                        item.IsMainMenuItem = cells[6].StringValue.ToBoolean();
                        item.IsSubMenuItem = cells[7].StringValue.ToBoolean();
                        item.Operator = cells[8].StringValue.ToBoolean();
                        item.Supervisor = cells[9].StringValue.ToBoolean();
                        item.Expert = cells[10].StringValue.ToBoolean();
                        item.NorlerexService = cells[11].StringValue.ToBoolean();

                        items.Add(item);
                    }
                }
            }


            // Indexing runs before PermissionItems is assigned, so a failure in SetupData leaves
            // the instance without items.
            SetupData(items);
            PermissionItems = items;
        }

        private void SetupData(IEnumerable<PermissionItem> items)
        {
            foreach (PermissionItem item in items)
            {
                // UserGroups builds a fresh list from the four flags on each read, in Operator,
                // Supervisor, Expert, NorlerexService order.
                foreach (var userGroup in item.UserGroups)
                {
                    if (!LookupItems.ContainsKey(userGroup))
                        LookupItems.Add(userGroup, new List<PermissionItem>());
                    LookupItems[userGroup].Add(item);
                }
            }
        }

        public IReadOnlyCollection<PermissionItem> GetItems(UserGroup userGroup, string area, string controllerName)
        {
            // The key joins the parts with a separator so different splits give different keys.
            var cacheKey = userGroup.ToString() + "\u001F" + area + "\u001F" + controllerName;
            // All access to the cache happens under the lock.
            lock (SyncRoot)
            {
                // On a miss, for example Expert with area "Settings", the Expert list is filtered,
                // stored, and that same list instance is returned on every later call with the
                // same key.
                if (!CachedByGroups.TryGetValue(cacheKey, out var permissionsCache))
                {
                    var permissions = GetItems(userGroup);
                    permissionsCache = permissions
                       .Where(x => x.Area.IsTheSameIgnoreCase(area) && x.ControllerFullname.IsTheSameIgnoreCase(controllerName)).ToList();
                    CachedByGroups.Add(cacheKey, permissionsCache);
                }

                return permissionsCache;
            }
        }

        /// <summary>
        /// For a known group this returns the index's own list, shared by all callers; an unknown
        /// group gets a new empty list.
        /// </summary>
        public IList<PermissionItem> GetItems(UserGroup userGroup)
        {
            if (!LookupItems.ContainsKey(userGroup))
                return new List<PermissionItem>();
            return LookupItems[userGroup];
        }
    }
}
