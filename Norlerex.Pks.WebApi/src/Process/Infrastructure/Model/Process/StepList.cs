/*
 * Keeps a set of step numbers without duplicates, backed by a HashSet.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class StepList
    {
        private readonly HashSet<int> Items = new HashSet<int>();

        /// <summary>
        /// Returns a new list on each call, so changing the list does not affect the set. The order
        /// follows HashSet enumeration, which guarantees neither insertion order nor sorted order.
        /// </summary>
        public List<int> StepNumbers
        {
            get { return Items.ToList(); }
        }

        public void Add(int currentIndexInStepList)
        {
            if (Items.Contains(currentIndexInStepList))
                return;

            Items.Add(currentIndexInStepList);
        }

        public void Remove(int currentIndexInStepList)
        {
            // Removing a number that is not in the set does nothing.
            Items.Remove(currentIndexInStepList);
        }

        public bool Contains(int currentIndexInStepList)
        {
            return Items.Contains(currentIndexInStepList);
        }

        public void Clear()
        {
            Items.Clear();
        }
    }
}
