// Stand-in for the AmountInWords library, which no package registry reached here serves: an amount
// of rupees and paise in words, the words themselves from the Humanizer package.
using System;
using Humanizer;

namespace AmountInWords
{
    public class AmountInWords
    {
        /// <summary>E.g. 1250.50 gives "Rupees one thousand two hundred and fifty and fifty paise only".</summary>
        public string ConvertIntoWords(decimal amount)
        {
            long rupees = (long)decimal.Truncate(amount);
            int paise = (int)Math.Round((amount - rupees) * 100);
            return "Rupees " + rupees.ToWords() + (paise > 0 ? " and " + paise.ToWords() + " paise" : "") + " only";
        }
    }
}
