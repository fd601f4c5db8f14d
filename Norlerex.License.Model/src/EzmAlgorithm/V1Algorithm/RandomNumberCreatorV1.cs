/*
 * Returns a random order of the 15 even numbers 2 to 30, drawn without repetition from the
 * cryptographic generator; EzmV1LicenseAlgorithm uses them as payload positions in a 32-character
 * key.
 */
using System;
using System.Security.Cryptography;

namespace Norlerex.License.Model.EzmAlgorithm.V1Algorithm
{
    public sealed class RandomNumberCreatorV1
    {
        private readonly int[] NumbersToUse = { 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30 };

        public int[] CreateRandomNumberList()
        {
            int[] numbersToUse = (int[])NumbersToUse.Clone();
            int numLength = numbersToUse.Length;
            int[] num = new int[15];
            for (int i = 0; i < 15; i++)
            {
                int position = RandomNumberGenerator.GetInt32(numLength);
                num[i] = numbersToUse[position];
                numLength--;
                // Shifts the tail left over the taken entry, so taking index 0 from {2,4,6} leaves
                // {4,6} live.
                Array.Copy(numbersToUse, position + 1, numbersToUse, position, numLength - position);
            }

            return num;
        }
    }
}
