// net48 polyfill: RandomNumberGenerator.GetInt32 exists from .NET Core 3.0 on.
namespace System.Security.Cryptography
{
    internal static class RandomNumberGeneratorPolyfill
    {
        extension(RandomNumberGenerator)
        {
            /// <summary>
            /// Uniform value in [0, toExclusive), drawn from the cryptographic generator.
            /// </summary>
            public static int GetInt32(int toExclusive)
            {
                using RandomNumberGenerator generator = RandomNumberGenerator.Create();
                byte[] bytes = new byte[4];
                uint limit = uint.MaxValue - uint.MaxValue % (uint)toExclusive;
                uint value;
                do
                {
                    generator.GetBytes(bytes);
                    value = BitConverter.ToUInt32(bytes, 0);
                }
                while (value >= limit);

                return (int)(value % (uint)toExclusive);
            }
        }
    }
}
