/*
 * Parses a CSV permission table, supplied as bytes by a delegate, into PermissionItem rows and
 * answers which rows a user group may use. The constructor calls the delegate once, and LoadItems
 * reads every data row into a list. SetupData then files each row under every group its flags
 * name. GetItems(group) returns that bucket. GetItems(group, area, controller) filters the bucket
 * further and caches the result under a lock. The lookup is built only during construction;
 * afterwards only the filter cache changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Permissions
{
    public sealed class DefaultPermissionProvider : IPermissionProvider
    {
        /// <summary>
        /// Every parsed row in file order, assigned only after the lookup has been built.
        /// </summary>
        private IList<PermissionItem> PermissonItems;
        /// <summary>
        /// A row flagged for several groups appears in several lists, and a row with no flag set
        /// appears in none.
        /// </summary>
        private readonly Dictionary<Services.Hardware.Settings.Users.Model.UserGroup, IList<PermissionItem>> LookupItems = new Dictionary<Services.Hardware.Settings.Users.Model.UserGroup, IList<PermissionItem>>();
        /// <summary>
        /// Filter results keyed by group, area and controller, written only inside the lock on
        /// SyncRoot.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyCollection<PermissionItem>> CachedByGroups = new Dictionary<string, IReadOnlyCollection<PermissionItem>>();
        private readonly object SyncRoot = new object();

        public DefaultPermissionProvider(Func<byte[]> queryPermissonFilesContent)
        {
            // The delegate runs once here, so the table is fixed for the lifetime of this
            // instance.
            var content = queryPermissonFilesContent();
            LoadItems(content);
        }


        /// <summary>
        /// Each access wraps the same list in a new read-only view; it does not copy the rows.
        /// </summary>
        public IReadOnlyCollection<PermissionItem> Permissions => new ReadOnlyCollection<PermissionItem>(this.PermissonItems);

        private void LoadItems(byte[] fileContent)
        {
            var items = new List<PermissionItem>();
            using (var stream = new MemoryStream(fileContent))
            {
                using (var workBook = new CsvWorkBook(stream))
                {
                    var worksheet = workBook.Sheets.GetWorkSheet("");

                    var rows = worksheet.Rows.ToList();
                    // Row 0 is skipped as the header. Each data row needs at least 12 cells,
                    // otherwise cells[11] throws ArgumentOutOfRangeException.
                    for (var i = 1; i < rows.Count; i++) // Cells are assumed fixed here
                    {
                        var row = rows[i];
                        var cells = row.Cells.ToList();
                        var item = new PermissionItem();

                        // Columns 0 to 5 hold text: area, controller base name, controller
                        // extension, action, language key and icon.
                        item.Area = cells[0].StringValue;
                        item.ControllerBaseName = cells[1].StringValue;
                        item.ControllerExtension = cells[2].StringValue;

                        item.Action = cells[3].StringValue;
                        item.LanguageKey = cells[4].StringValue;
                        item.IconName = cells[5].StringValue;

                        item.IsMainMenuItem = cells[6].StringValue.ToBoolean();
                        item.IsSubMenuItem = cells[7].StringValue.ToBoolean();

                        // Columns 8 to 11 are the group flags that PermissionItem.UserGroups turns
                        // into the groups used for the lookup.
                        item.Operator = cells[8].StringValue.ToBoolean();
                        item.Supervisor = cells[9].StringValue.ToBoolean();
                        item.Expert = cells[10].StringValue.ToBoolean();
                        item.NorlerexService = cells[11].StringValue.ToBoolean();

                        items.Add(item);
                    }
                }
            }

            this.SetupData(items);
            this.PermissonItems = items;
        }

        private void SetupData(List<PermissionItem> items)
        {
            foreach (var item in items)
            {
                foreach (var userGroup in item.UserGroups)
                {
                    // A bucket is created the first time a group is seen, so groups that no row
                    // names never get a key.
                    if (!this.LookupItems.ContainsKey(userGroup))
                        this.LookupItems.Add(userGroup, new List<PermissionItem>());

                    this.LookupItems[userGroup].Add(item);
                }
            }
        }

        /// <inheritdoc />
        public IReadOnlyCollection<PermissionItem> GetItems(Services.Hardware.Settings.Users.Model.UserGroup userGroup, string area, string controllerName)
        {
            // Matching is case-insensitive, but the key is built case-sensitively, so different
            // casing gives separate cache entries with the same content. The parts are joined
            // with a separator so different splits give different keys.
            var key = userGroup.ToString() + "\u001F" + area + "\u001F" + controllerName;

            // All access to the cache happens under the lock, so each key is filtered and added
            // only once.
            lock (this.SyncRoot)
            {
                if (!this.CachedByGroups.TryGetValue(key, out var filter))
                {
                    // A group without a bucket yields an empty list, and that empty result is
                    // still cached under the key.
                    var allChecked = this.GetItems(userGroup);

                    // For example, a row with area "Settings", base name "User" and extension
                    // "Administration" has the full name "UserAdministration" and matches
                    // controllerName "useradministration", because both comparisons ignore case.
                    filter = allChecked.Where(x => x.Area.IsTheSameIgnoreCase(area) && x.ControllerFullname.IsTheSameIgnoreCase(controllerName)).ToList();

                    this.CachedByGroups.Add(key, filter);
                }

                // The cached list instance itself is returned, so every caller with the same key
                // gets the same object.
                return filter;
            }
        }

        public IList<PermissionItem> GetItems(Services.Hardware.Settings.Users.Model.UserGroup userGroup)
        {
            // An unknown group gets a new empty list on every call, and nothing is stored for it.
            if (!this.LookupItems.ContainsKey(userGroup))
                return new List<PermissionItem>();

            // This returns the stored bucket list itself rather than a copy.
            return this.LookupItems[userGroup];
        }
    }
}
