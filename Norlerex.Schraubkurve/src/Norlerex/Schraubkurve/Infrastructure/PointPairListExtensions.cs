using ZedGraph;

namespace Norlerex.Schraubkurve.Infrastructure
{
    static class PointPairListExtensions
    {
        /// <summary>Empties the list, or makes one where there is none yet.</summary>
        public static PointPairList ResetList(this PointPairList list)
        {
            if (list == null)
                return new PointPairList();
            list.Clear();
            return list;
        }
    }
}
