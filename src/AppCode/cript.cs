using System.Text;

namespace SyriFen.AppCode
{
    /// <summary>
    /// Cifratura reversibile delle password (caratteri stampabili)
    /// </summary>
    public static class cript
    {
        private const string Chiave = "CalvaRia2012";

        public static string CriptString(string Text)
        {
            return Trasforma(Text, 1);
        }

        public static string DecriptString(string Text)
        {
            return Trasforma(Text, -1);
        }

        // Sposta i caratteri da '!' a '~' (94 caratteri) secondo la chiave; gli altri restano invariati
        private static string Trasforma(string Text, int Verso)
        {
            StringBuilder sb = new StringBuilder();
            // A null Text yields an empty string.
            for (int i = 0; i < (Text ?? string.Empty).Length; i++)
            {
                char c = Text[i];
                if (c >= '!' && c <= '~')
                    c = (char)('!' + ((c - '!' + Verso * Chiave[i % Chiave.Length]) % 94 + 94) % 94);
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
