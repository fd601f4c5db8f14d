/*
 * Block size and block count for V2 keys: five blocks of eight.
 */
namespace Norlerex.License.Model.EzmAlgorithm.V2Algorithm;

public static class V2AlgorithmConstants
{
    public const int KeyBlockSize = 8;
    public const int NumberOfBlocks = 5;
}
