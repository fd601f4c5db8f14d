namespace Norlerex.DCON.Server.Infrastructure
{
    /// <summary>
    /// Result triple of mouse monitoring.
    /// </summary>
    public sealed class MouseMonitorResult
    {
        public uint Counter { get; set; }

        public short X { get; set; }

        public short Y { get; set; }

        /// <summary>
        /// Fixed at 8: 4 bytes for Counter plus 2 each for X and Y.
        /// </summary>
        public int Length => 8;

        /// <summary>
        /// Copies Counter too, although equality ignores it.
        /// </summary>
        public void Assign(MouseMonitorResult b)
        {
            this.X = b.X;
            this.Y = b.Y;
            this.Counter = b.Counter;
        }

        public static bool operator !=(MouseMonitorResult a, MouseMonitorResult b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Compares X and Y only. Results that differ only in Counter are equal, and GetHashCode
        /// matches that.
        /// </summary>
        public static bool operator ==(MouseMonitorResult a, MouseMonitorResult b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.X == b.X && a.Y == b.Y;
        }

        public override bool Equals(object obj)
        {
            return this == obj as MouseMonitorResult;
        }

        public override int GetHashCode()
        {
            const int values = 7;
            var hash = 42;
            // X and Y are added with equal weight, so swapped coordinates hash alike. Equals still
            // tells them apart.
            hash = (hash * values) + this.X.GetHashCode();
            hash = hash + this.Y.GetHashCode();
            return hash;
        }
    }
}
