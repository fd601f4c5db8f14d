/*
 * Gives each supported product a ready-made checker bound to the numeric product id that goes into
 * the update query, so callers pass only their version string. Every method builds a new
 * UpdateChecker on each call, so no checker instance is shared between callers. Each product's id
 * appears only as the literal inside its own method.
 */
using Norlerex.Update.Client.Check;

namespace Norlerex.Update.Client.Check
{
    public static class UpdateCheckerFactory
    {
        /// <summary>
        /// ForGraphViewer("2.0") returns a checker whose URL carries
        /// ProductId=66&amp;clientVersion=2.0.
        /// </summary>
        public static IUpdateChecker ForGraphViewer(string yourVersion)
        {
            return new UpdateChecker(66, yourVersion);
        }

        public static IUpdateChecker ForDataExchange(string yourVersion)
        {
            return new UpdateChecker(63, yourVersion);
        }

        public static IUpdateChecker ForOperatorGuidance(string yourVersion)
        {
            return new UpdateChecker(79, yourVersion);
        }

        public static IUpdateChecker ForTiaLink(string yourVersion)
        {
            return new UpdateChecker(70, yourVersion);
        }

        public static IUpdateChecker ForAst12(string yourVersion)
        {
            return new UpdateChecker(72, yourVersion);
        }

        public static IUpdateChecker ForAstAdjustment(string yourVersion)
        {
            return new UpdateChecker(78, yourVersion);
        }

        public static IUpdateChecker ForCockpit(string yourVersion)
        {
            return new UpdateChecker(73, yourVersion);
        }

        public static IUpdateChecker ForEsfm(string yourVersion)
        {
            return new UpdateChecker(75, yourVersion);
        }

        public static IUpdateChecker ForTwinCatLink(string yourVersion)
        {
            return new UpdateChecker(76, yourVersion);
        }

        public static IUpdateChecker ForPks(string yourVersion)
        {
            return new UpdateChecker(80, yourVersion);
        }

        /// <summary>
        /// Changing one of these literals affects only that product's query and leaves the other
        /// methods untouched.
        /// </summary>
        public static IUpdateChecker ForDrariNoLink(string yourVersion)
        {
            return new UpdateChecker(1082, yourVersion);
        }

        public static IUpdateChecker ForNorlerexSmart(string yourVersion)
        {
            return new UpdateChecker(1093, yourVersion);
        }

        /// <summary>
        /// Adding a product takes one more method of this shape with its own id, and nothing else
        /// here changes.
        /// </summary>
        public static IUpdateChecker ForAllenBradleyLink(string yourVersion)
        {
            return new UpdateChecker(1099, yourVersion);
        }
    }

}
