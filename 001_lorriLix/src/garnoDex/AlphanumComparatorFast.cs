using System;
using System.Collections;

namespace garnoDex
{
    /// <summary>
    /// Compares strings in natural order: runs of digits compare by their number, so "10.0" sorts
    /// after "9.5". Anything that is not a string compares as equal.
    /// </summary>
    public class AlphanumComparatorFast : IComparer
    {
        public int Compare(object x, object y)
        {
            string s1 = x as string;
            string s2 = y as string;
            if (s1 == null || s2 == null) return 0;

            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = NextChunk(s1, ref i1);
                string chunk2 = NextChunk(s2, ref i2);
                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                    result = decimal.Parse(chunk1).CompareTo(decimal.Parse(chunk2));
                else
                    result = string.CompareOrdinal(chunk1, chunk2);
                if (result != 0) return result;
            }

            // The string with chunks left over is the greater one.
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string NextChunk(string s, ref int i)
        {
            int start = i;
            bool digits = char.IsDigit(s[i]);
            while (i < s.Length && char.IsDigit(s[i]) == digits) i++;
            return s.Substring(start, i - start);
        }
    }
}
