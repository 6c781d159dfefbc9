using System;

namespace CDKeys
{
    /// <summary>
    /// A key is 12 digits (hyphens ignored), read as three 4 digit numbers num1, num3 and num2.
    /// num1 must divide by 6 evenly, num2 must divide by 3 evenly and
    /// |(num1 ^ key1) - (num2 ^ key2)| must equal num3.
    /// </summary>
    public class CDKey
    {
        private static int key1 = 8254; 
        private static int key2 = 1547;
        private static int firstNumDiv = 6;
        private static int secondNumDiv = 3;

        public static bool ValidateKey(string key)
        {
            // Hyphens may sit anywhere; only the digit count left after removing them matters.
            string keyNoHyphens = key.Replace("-", string.Empty);
            // Other lengths are rejected here, before Substring, which would throw on shorter
            // input.
            if (keyNoHyphens.Length != 12)
            {
                return false;
            }

            if (!CheckNumbers(keyNoHyphens))
            {
                return false;
            }

            return true;
        }

        private static bool CheckNumbers(string key)
        {
            int num1;
            if (!Int32.TryParse(key.Substring(0, 4), out num1))
            {
                return false;
            }

            int num3;
            if (!Int32.TryParse(key.Substring(4, 4), out num3))
            {
                return false;
            }

            int num2;
            if (!Int32.TryParse(key.Substring(8, 4), out num2))
            {
                return false;
            }

            // Both divisibility tests run before the XOR test and reject early.
            if (num1 % firstNumDiv != 0)
            {
                return false;
            }

            if (num2 % secondNumDiv != 0)
            {
                return false;
            }

            // The middle group holds only four digits, so a difference above 9999 can never match.
            int difference = Math.Abs((num1 ^ key1) - (num2 ^ key2));

            if (difference != num3)
            {
                return false;
            }

            return true;
        }
    }
}
