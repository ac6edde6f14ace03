/*
 * Spacing helpers for text: NoDoubleSpace collapses runs of spaces to one, and IndexOf finds two
 * words separated by one or more spaces.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using SyriFen.AppForm;
using SyriFen.AppData;

namespace SyriFen.AppCode
{
    public static partial class ValueConverter
    {
        public static string NoDoubleSpace(string Text)
        {
            string strResult = string.Empty;
            // Splitting on a single space turns each extra space into an empty piece, and only
            // non-empty pieces are rejoined, so " a  b " gives "a b". Tabs and other whitespace
            // are left as they are.
            string[] txt = Regex.Split(Text, " ", RegexOptions.IgnoreCase);

            for (int iTxt = 0; iTxt != txt.Length; iTxt++)
            {
                
                string strBlank = string.Empty;

                if (txt[iTxt].Length != 0)
                {
                    for (int iBln = 0; iBln != txt[iTxt].Length; iBln++) strBlank += " ";
                }

                // A piece never contains a space, so it equals strBlank only when both are empty.
                if (txt[iTxt] != strBlank) strResult += " " + txt[iTxt];

            }

            return strResult.Trim();            
        }

        // Restituisce la posizione di un testo fra due parole
        public static int IndexOf(string Text, string FirstWord, string NextWord)
        {
            int intPos = -1;
            
            // Tries gaps of 1 to 99 spaces and returns the first match for the smallest gap. Words
            // with no space between them, or no match at all, give -1.
            for (int iSpazi = 1; iSpazi != 100; iSpazi++)
            {
                string strFind = FirstWord + new string(' ', iSpazi) + NextWord;
                intPos = Text.IndexOf(strFind, StringComparison.CurrentCultureIgnoreCase);
                if (intPos != -1) break;
            }

            return intPos;
        }

    }
}
