/*
 * General conversion helpers for values from data readers, controls and text: numbers, booleans,
 * dates and strings. Most methods map null or empty input to a neutral value such as 0, false, an
 * empty string or null, but the Parse-based ones still throw on text that is present and
 * malformed. DateDiff computes interval differences by the DateInterval enum from
 * Microsoft.VisualBasic, with the private Fix helper truncating fractional counts.
 */
using System;
using Microsoft.VisualBasic;

namespace SyriFen.AppCode
{
    public static partial class ValueConverter
    {
        /// <summary>
        /// Examples: "42" gives 42, while "4.2", "abc" or a value outside the int range give 0.
        /// </summary>
        public static int Int(object number)
        {
            /* Converte un oggetto in intero.
               In caso di errore ritorna zero */

            if (number == null) return 0;
            if (number.ToString().Length == 0) return 0;

            int nResult = 0;

            try
            {
                nResult = int.Parse(number.ToString());
            }
            catch 
            {
                nResult = 0;
            }

            return nResult;
        }

        /// <summary>
        /// Unlike Int, non-numeric or out-of-range text is not caught, so Int16.Parse throws.
        /// </summary>
        public static Int16 Int16(object number)
        {
            /* Converte un oggetto in intero.
               Se vuoto ritorna zero */

            if (number == null) return 0;
            if (number.ToString().Length == 0) return 0;

            return System.Int16.Parse(number.ToString());
        }


        /* String to String */
        public static string ToString(object Object)
        {
	        if (Object == null) return "";
	        else return Object.ToString();
        }

        /* String to BOOLEAN */
        public static bool Boolean(object Object)
        {
            // A non-null value must already be a bool; anything else, such as 1 or "true", fails
            // the cast.
            if (Object == null) return false;
            else return (bool)Object;
        }

        /* Limita un STRING ad un numero massimo di caratteri */
        public static string MaxLength(string Text, int Length)
        {
	        // A null Text throws; a text no longer than Length comes back unchanged.
	        if (Text.Length > Length) return Text.Substring(0, Length);
	        else return Text;
        }

        // Calcola la DIFFERENZA fra due date
        public static long DateDiff(DateInterval interval, DateTime date1, DateTime date2)
        {
            TimeSpan span = date2 - date1;

            long diffValue = 0;

            // Year, Quarter and Month count calendar boundaries crossed, not elapsed time: from
            // the last day of one year to the first of the next is 1 year. Quarter maps months to
            // 0..3 by (Month - 1) / 3, so March to April of the same year is 1.
            switch (interval)
            {
                case DateInterval.Year:
                    diffValue = date2.Year - date1.Year;
                    break;
                case DateInterval.Quarter:
                    diffValue = (date2.Year - date1.Year) * 4 + (date2.Month - 1) / 3 - (date1.Month - 1) / 3;
                    break;
                case DateInterval.Month:
                    diffValue = (((date2.Month - date1.Month) + (12 * (date2.Year - date1.Year))));
                    break;
                case DateInterval.WeekOfYear:
                    // Both dates are moved back to their Sunday (DayOfWeek 0), so the result
                    // counts Sundays crossed: from a Saturday to the next day, a Sunday, is 1
                    // week.
                    diffValue = Fix((date2.Date.AddDays(-(int)date2.DayOfWeek) - date1.Date.AddDays(-(int)date1.DayOfWeek)).TotalDays) / 7;
                    break;
                case DateInterval.Weekday:
                    // Whole weeks of elapsed time: 13 days give 13 / 7 = 1.
                    diffValue = Fix(span.TotalDays) / 7;
                    break;
                case DateInterval.DayOfYear:
                case DateInterval.Day:
                    diffValue = Fix(span.TotalDays);
                    break;
                case DateInterval.Hour:
                    diffValue = Fix(span.TotalHours);
                    break;
                case DateInterval.Minute:
                    diffValue = Fix(span.TotalMinutes);
                    break;
                // Any other interval, such as Second, counts whole seconds.
                default:
                    diffValue = Fix(span.TotalSeconds);
                    break;
            }

            return diffValue;
        }

        /// <summary>
        /// Truncates toward zero: 2.7 gives 2 and -2.7 gives -2, so negative spans move toward zero
        /// instead of down.
        /// </summary>
        private static long Fix(double Number)
        {
            if (Number >= 0)
            {
                return (long)Math.Floor(Number);
            }

            return (long)Math.Ceiling(Number);
        }

        // Ritorna una data senza ORE, MINUTI, SECONDI
        public static object DateInt(object date)
        {
	        // Null and unparsable values come back unchanged; a date comes back as a DateTime at
	        // midnight, boxed as object.
	        if (date == null) return date;
	        if (!ValueConverter.IsDate(date.ToString())) return date;

	        DateTime Date = Convert.ToDateTime(date);

	        return new DateTime(Date.Year, Date.Month, Date.Day);
        }


        // TRUE se stringa passata e' data
        public static bool IsDate(object objDate)
        {
	        bool fResult = true;

	        try
	        {
		        // Any exception, including the one from calling ToString on null, means "not a
		        // date", so null gives false.
		        DateTime dt = DateTime.Parse(objDate.ToString());
	        }
	        catch
	        {
		        fResult = false;
	        }

	        return fResult;
        }
        
        // Stampa la data Corta
        public static string ToShortDateString(object datavalue)
        {
          string result = "";

          if (ValueConverter.IsDate(datavalue))
            {
	            if (datavalue.ToString().Length != 0)
	            {
		            try
		            {
			            result = Convert.ToDateTime(datavalue).ToShortDateString();
		            }
		            catch
		            {
		            }
	            }
            }

	        return result;
        }

        // Aggiunge giorni ad una data
        public static DateTime DateTimeAdd(DateTime DtStart, int Days)
        {
            TimeSpan ts = new TimeSpan(Days, 0, 0, 0);
            DateTime result = DtStart.Add(ts);
            // Adding 2 days to a Monday at 15:30 gives Wednesday at 00:00, because DateInt strips
            // the time.
            return (DateTime)DateInt(result);
        }

        // Se il pimo argomento e' NULL ritorna il secondo parametro.
        public static object nz(object Value, object ValueIfNull)
        {
            if (Value == null)
                return ValueIfNull;
            else
                return Value;
        }

        // Converte in SHORT o 0 se il valore e' stringa vuota.
        public static short tinyint(string textValue)
        {
	        if (textValue == null) return 0;
	        if (textValue.Length == 0) return 0;

	        return short.Parse(textValue);
        }

        public static int longint(string textValue)
        {
            if (textValue == null) return 0;
            if (textValue.Length == 0) return 0;

            return int.Parse(textValue);
        }

        /// <summary>
        /// Empty text gives null. Null input throws on ToString, and text that is not a date throws
        /// in ToDateTime.
        /// </summary>
        public static object shortdate(object datavalue)
        {
            string result = null;

            if (datavalue.ToString().Length != 0)
            {
                result = Convert.ToDateTime(datavalue).ToShortDateString();
            }

            return result;
        }

        public static object nullNumber(object number)
        {
            // Only the exact texts "0" and "" become null; "0.00" and other values are returned as
            // they are.
            if (number.ToString() == "0" || number.ToString() == "")
                return null;
            else
                return number;
        }

        // Converte in BOOLEAN o FALSE se il valore e' stringa vuota.
        public static bool boolean(object value)
        {
	        if (value == null) return false;
	        if (value.ToString().Length == 0) return false;

	        // bool.Parse accepts only true or false, in any case; other text such as 1 throws.
	        return bool.Parse(value.ToString().ToLower());
        }

        // Converte un campo da bit a booleano
        public static bool BitToBoolean(object field)
        {
            if (field == null) return false;
            if (field is bool) return (bool)field;
            // Other values go through Int, so "1" or 5 give true, while "0" or non-numeric text
            // give false.
            int value = Int(field);
            if (value == 0) return false; else return true;
        }


        /// <summary>
        /// Chosen over the object overload for string arguments, as in DateInt. A null string makes
        /// Parse throw, so it returns false.
        /// </summary>
        public static bool IsDate(string strDate)
        {
	        bool fResult = true;

	        try
	        {
		        DateTime dt = DateTime.Parse(strDate);
	        }
	        catch
	        {
		        fResult = false;
	        }

	        return fResult;
        }

        public static string MakeZ(object number, int length)
        {
            // Pads on the left with zeros: 7 with length 3 gives 007. A longer number is not
            // shortened.
            string strResult = number.ToString().Trim();
            while (strResult.Length < length)
            {
                strResult = "0" + strResult;
            }

            return strResult;
        }

        public static string CrLf()
        {
            return "\r\n";
        }

    }
}
