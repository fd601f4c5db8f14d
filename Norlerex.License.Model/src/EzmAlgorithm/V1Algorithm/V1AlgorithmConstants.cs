/*
 * Fixed block sizes, character counts and offsets used by V1 keys.
 */
namespace Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

public static class V1AlgorithmConstants
{
    public const int KeyBlockSize = 8;
    public const int MacCharNum = 12;
    public const int FeatureTagCharNum = 1;
    public const int CheckCharNum = 2;
    /// <summary>
    /// Equals NumberOfBlocks times KeyBlockSize: 4 times 8 gives 32.
    /// </summary>
    public const int KeySize = 32;
    public const int OffsetForFeatureId = 15;
    /// <summary>
    /// Equals MacCharNum plus FeatureTagCharNum plus CheckCharNum: 12 + 1 + 2 gives 15.
    /// </summary>
    public const int UsedCharNum = 15;
    public const int NumberOfBlocks = 4;
}
