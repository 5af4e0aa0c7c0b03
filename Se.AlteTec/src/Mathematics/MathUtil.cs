using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Se.AlteTec.Mathematics
{
    /// <summary>
    /// A mathematical class containing different functions
    /// </summary>
    public class MathUtil
    {
        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public MathUtil()
        {
        }

        /// <summary>
        /// Returns the greatest common denominator of a and b.
        /// </summary>
        /// <param name="a">a number</param>
        /// <param name="b">another number</param>
        /// <returns>The greatest common denominator of a and b.</returns>
        public static int GreatestCommonDenominator(int a, int b)
        {
            // Make sure a and b are positive.
            if (a < 0)
            {
                // Negating int.MinValue overflows and leaves it negative, because the code runs
                // unchecked.
                a = a * -1;
            }
            if (b < 0)
            {
                b = b * -1;
            }

            // Find greatest common denominator.
            if (a > b)
            {
                // The swap puts the larger number in b; the first modulo step would swap them
                // anyway.
                int tmp = a;
                a = b;
                b = tmp;
            }
            // Euclid's algorithm, for example (12, 18) gives 18 % 12 = 6 and 12 % 6 = 0, so the
            // result is 6. Both inputs zero give 0.
            while (b != 0)
            {
                int q = a % b;
                a = b;
                b = q;
            }

            return a;
        }

        /// <summary>
        /// Rounds down a number.
        /// </summary>
        /// <param name="nr">a number.</param>
        /// <param name="nrOfDecimals">Number of decimals to round down to. Min 1.</param>
        /// <returns>The rounded down number with max <paramref name="nrOfDecimals"/> number of decimals.</returns>
        public static double Floor(double nr, int nrOfDecimals)
        {
            if (nrOfDecimals < 1)
            {
                throw new ArgumentException("Can't floor to less than 1 decimal", "nrOfDecimals");
            }

            // The cast cuts toward zero, so for negative numbers the decimals are floored while
            // the integer part is truncated. For example Floor(-1.25, 1) gives -1 + -0.3 = -1.3.
            long integerPart = (long)nr;
            double floatingPart = nr - integerPart;

            double pow = Math.Pow(10, nrOfDecimals);
            // Binary floating point can move the value under a whole number, so the product is
            // rounded to the 15 significant digits a double holds before it is floored.
            floatingPart *= pow;
            floatingPart = double.Parse(floatingPart.ToString("G15", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            floatingPart = Math.Floor(floatingPart);
            floatingPart /= pow;

            return integerPart + floatingPart;
        }

        /// <summary>
        /// Validates a modulo 10 control number as in EAN.
        /// </summary>
        /// <remarks>Only the last 10 digits of the number are validated.</remarks>
        /// <param name="number">The number to validate</param>
        /// <returns>True if valid</returns>
        public static bool ValidateModulo10Number(string number)
        {
            if (number == null)
            {
                return false;
            }
            // All non-digits are removed before anything else, so formatted input with spaces or
            // dashes still works.
            number = Regex.Replace(number, @"\D+", "");
            if (number.Length < 10)
            {
                return false;
            }
            // Only the last ten digits take part; the tenth digit is the check digit.
            number = number.Substring(number.Length - 10);

            int controlNr = int.Parse(number.Substring(9));
            number = number.Substring(0, 9);
            int total = 0;
            for (int i = 0; i < number.Length; i++)
            {
                string functionResult = "";
                int factor = 2;
                // Counting from the left, even positions are weighted by 2 and odd positions by 1.
                if (i % 2 != 0)
                {
                    factor = 1;
                }
                functionResult += number[i];
                int tmp = (int.Parse(functionResult) * factor);
                // Adds the digits of each product, so 7 * 2 = 14 counts as 1 + 4 = 5.
                total += tmp / 10 + tmp % 10;
            }
            // The check digit is whatever brings the total up to the next multiple of ten; for
            // example a total of 43 needs 7, and a total of 40 needs 0.
            return ((10 - total % 10) % 10) == controlNr;
        }

        /// <summary>
        /// Inverts bits for numbers.
        /// </summary>
        /// <example>InvertBits(15, 32), will return 0 1111 1111 1111 1111 1111 1111 1111 0000
        /// The 15 is stored as an integer and gets converted with 32 bits and the bits are inverted.
        /// </example>
        /// <param name="number">Number.</param>
        /// <returns>The input number with all bits inverted.</returns>
        public static int InvertBits(int number)
        {
            // Sends 31 so that the sign bit is never touched.
            return MathUtil.InvertBits(number, 31);
        }

        /// <summary>
        /// Inverts bits for numbers.
        /// </summary>
        /// <example>InvertBits(15, 32), will return 0 1111 1111 1111 1111 0000 0000 0000 0000
        /// The 15 is stored as an integer and gets converted with 32 bits and the bits are inverted.
        /// </example>
        /// <param name="number">Number.</param>
        /// <param name="bitsCountToInvert">Number of bits to invert.</param>
        /// <returns>The input number with all bits inverted.</returns>
        public static int InvertBits(int number, int bitsCountToInvert)
        {
            // Bits below bitsCountToInvert are flipped and the higher bits up to bit 30 are
            // copied. The sign bit is never set, so negative input comes out non-negative.
            if (bitsCountToInvert > 31) bitsCountToInvert = 31;
            int bit = 1;
            int result = 0;
            // A count of zero or less skips flipping entirely, and the second loop copies bits 0
            // to 30 unchanged.
            for (int i = 0; i < bitsCountToInvert; i++)
            {
                if ((number & bit) == 0)
                {
                    result = result | bit;
                }
                bit = bit * 2;
            }
            // For example InvertBits(5, 3): 101 becomes 010, and bits 3 to 30 of 5 are all zero,
            // so the result is 2.
            if (bitsCountToInvert < 31)
            {
                for (int i = bitsCountToInvert; i < 31; i++)
                {
                    if ((number & bit) > 0)
                    {
                        result = result | bit;
                    }
                    bit = bit * 2;
                }
            }
            return result;
        }

        /// <summary>
        /// Inverts bits for numbers.
        /// </summary>
        /// <example>InvertBits(15, 32), will return 0 1111 1111 1111 1111 1111 1111 1111 0000
        /// The 15 is stored as an integer and gets converted with 32 bits and the bits are inverted.
        /// </example>
        /// <param name="number">Number.</param>
        /// <returns>The input number with all bits inverted.</returns>
        [CLSCompliant(false)]
        public static uint InvertBits(uint number)
        {
            return MathUtil.InvertBits(number, 32);
        }

        /// <summary>
        /// Inverts bits for numbers.
        /// </summary>
        /// <example>InvertBits(15, 32), will return 0 1111 1111 1111 1111 0000 0000 0000 0000
        /// The 15 is stored as an integer and gets converted with 32 bits and the bits are inverted.
        /// </example>
        /// <param name="number">Number.</param>
        /// <param name="bitsCountToInvert">Number of bits to invert.</param>
        /// <returns>The input number with all bits inverted.</returns>
        [CLSCompliant(false)]
        public static uint InvertBits(uint number, int bitsCountToInvert)
        {
            // For uint all 32 bits can be flipped; InvertBits(15u) gives 0xFFFFFFF0.
            if (bitsCountToInvert > 32) bitsCountToInvert = 32;

            uint bit = 1;
            uint result = 0;
            for (int i = 0; i < bitsCountToInvert; i++)
            {
                if ((number & bit) == 0)
                {
                    result = result | bit;
                }
                // After the last pass bit overflows to 0 without an error in unchecked code, and
                // it is not used after that.
                bit = bit * 2;
            }

            if (bitsCountToInvert < 32)
            {
                // Bits above the flipped range are copied as they are.
                for (int i = bitsCountToInvert; i < 32; i++)
                {
                    if ((number & bit) > 0)
                    {
                        result = result | bit;
                    }
                    bit = bit * 2;
                }
            }

            return result;
        }
    }
}
