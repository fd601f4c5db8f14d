/*
 * String helpers that build random letter strings from a shared Random, capitalize the first
 * letter or the first letter of each whitespace-separated word, and strip every character that is
 * not a letter or digit.
 */
using System;
using System.Linq;

namespace Norlerex.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// One Random is shared by all calls, so quick successive calls draw from one sequence
        /// instead of each seeding a new generator.
        /// </summary>
        private static Random Rnd = new Random();
        private const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        /// <summary>
        /// 生成随机字符串
        /// </summary>
        /// <param name="c"></param>
        /// <param name="length">字节长度</param>
        /// <returns></returns>
        public static string RandomString(this string c, int length)
        {
            // Each of the length positions independently picks one of the 52 ASCII letters in
            // chars. Length 0 gives an empty string, and a negative length makes Enumerable.Repeat
            // throw.
            return new string(Enumerable.Repeat(chars, length)
              .Select(s => s[Rnd.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// 每个单词的第一个字母大写
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string CapitalizeWords(this string s)
        {
            // An empty string throws ArgumentNullException just as null does.
            if (string.IsNullOrEmpty(s))
                throw new ArgumentNullException("s");

            char[] a = s.ToCharArray();
            a[0] = char.ToUpper(a[0]);

            for (int i = 1; i < a.Length; ++i)
            {
                // A character is upper-cased when the one before it is whitespace, so "hello  big
                // world" becomes "Hello  Big World". All other characters keep their case.
                if (char.IsWhiteSpace(a[i - 1]))
                    a[i] = char.ToUpper(a[i]);
            }

            return new string(a);
        }

        /// <summary>
        /// 将首字母大写
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string Capitalize(this string s)
        {
            if (string.IsNullOrEmpty(s))
                throw new ArgumentNullException("s");

            char[] a = s.ToCharArray();
            // Only the first character changes, using the current culture's casing rules.
            a[0] = char.ToUpper(a[0]);
            
            return new string(a);
        }

        /// <summary>
        /// 删除字符串的特殊符号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Clean(this string str)
        {
            // Spaces and punctuation are dropped, and letters or digits from any script are kept,
            // so "a-b c!1" becomes "abc1". A null str throws.
            return new string(str.Where(char.IsLetterOrDigit).ToArray());
        }
    }
}
