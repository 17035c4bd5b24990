/*
 * StringBuilder versions of StartsWith and EndsWith that compare a copy of the matching end of the
 * builder, so CCMLScript can test for tag markers while text is still being collected.
 */
using System;
using System.Text;

namespace LegacyImporter
{
    public static class StringBuilderExtension
    {
        public static bool EndsWith(this StringBuilder sb, string test)
        {
            return sb.EndsWith(test, StringComparison.CurrentCulture);
        }

        public static bool EndsWith(this StringBuilder sb, string test, StringComparison comparison)
        {
            // A test longer than the builder is false; otherwise only the last test.Length
            // characters are copied, e.g. the final 5 of "Hi </pg." for "</pg.".
            if (sb.Length < test.Length)
                return false;
            else
                return sb.ToString(sb.Length - test.Length, test.Length).Equals(test, comparison);
        }

        /// <summary>
        /// Returns false if test is longer than the builder, and compares ordinally.
        /// </summary>
        public static bool StartsWith(this StringBuilder sb, string test)
        {
            if (sb.Length < test.Length)
                return false;
            return sb.ToString(0, test.Length).Equals(test);
        }
    }
}
