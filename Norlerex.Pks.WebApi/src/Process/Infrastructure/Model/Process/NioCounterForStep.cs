/*
 * Tracks, for each step index, how many NIO attempts remain, starting from a default supplied on
 * first access. Remaining creates the entry lazily and Reduce counts it down by one.
 * IsOnRepairMode reports whether any count-down has happened, and Clear forgets every step.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class NioCounterForStep
    {
        readonly Dictionary<int, NioCounterForStepModel> Items = new Dictionary<int, NioCounterForStepModel>();

        /// <summary>
        /// Returns false for an unknown index and while Remaining still equals Default. For
        /// example, a default of 3 after one Reduce leaves 2, so this returns true.
        /// </summary>
        public bool IsOnRepairMode(int currentIndexInStepList)
        {
            if (Items.ContainsKey(currentIndexInStepList) == false) return false;
            var item = Items[currentIndexInStepList];
            if (item.Default == item.Remaining) return false;
            return true;
        }

        /// <summary>
        /// The default is captured only on the first call for an index. Later calls return the
        /// stored count and ignore defaultForThisStep.
        /// </summary>
        public int Remaining(int currentIndexInStepList, int defaultForThisStep)
        {
            if (Items.ContainsKey(currentIndexInStepList) == false)
            {
                return ByDefault(currentIndexInStepList, defaultForThisStep);
            }
            else return ByPresentItemInList(currentIndexInStepList);
        }

        private int ByDefault(int currentIndexInStepList, int defaultForThisStep)
        {
            var item = new NioCounterForStepModel();
            item.Remaining = defaultForThisStep;
            item.Default = defaultForThisStep;
            Items[currentIndexInStepList] = item;
            return defaultForThisStep;
        }

        private int ByPresentItemInList(int currentIndexInStepList)
        {
            var item = Items[currentIndexInStepList];
            return item.Remaining;
        }

        /// <summary>
        /// Throws KeyNotFoundException unless Remaining was called for this index since the last
        /// Clear. There is no lower bound, so the count can go negative.
        /// </summary>
        public void Reduce(int currentIndexInStepList)
        {
            var item = Items[currentIndexInStepList];
            item.Remaining = item.Remaining - 1;
            Items[currentIndexInStepList] = item;
        }

        public void Clear()
        {
            Items.Clear();
        }
    }
}
