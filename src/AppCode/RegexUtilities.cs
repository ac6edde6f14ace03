using System.Text.RegularExpressions;

namespace SyriFen.AppCode
{
    public static class RegexUtilities
    {
        /// <summary>
        /// Verifica che la stringa sia un indirizzo e-mail valido
        /// </summary>
        public static bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn ?? string.Empty, @"^[\w!#$%&'*+/=?^`{|}~.-]+@([\w-]+\.)+[a-zA-Z]{2,}$");
        }
    }
}
