/*
 * Checks the ValueConverter helpers against the Visual Basic interval rules and against small text
 * and number cases.
 */
using System;
using Microsoft.VisualBasic;
using SyriFen.AppCode;
using Xunit;

namespace SyriFen.Tests
{
    public class ValueConverterTests
    {
        [Fact]
        public void DateDiff_counts_each_interval_as_the_VB_function()
        {
            DateTime d1 = new DateTime(2020, 11, 15, 10, 0, 0), d2 = new DateTime(2021, 2, 1, 9, 0, 0);
            // Years count calendar boundaries: 2021 - 2020 = 1, although less than a year passes.
            Assert.Equal(1, ValueConverter.DateDiff(DateInterval.Year, d1, d2));
            // Months count calendar boundaries: (2021·12+2) - (2020·12+11) = 3.
            Assert.Equal(3, ValueConverter.DateDiff(DateInterval.Month, d1, d2));
            // The span is 77 days and 23 hours, because 9:00 falls one hour short of 78 days, so
            // whole days give 77.
            Assert.Equal(77, ValueConverter.DateDiff(DateInterval.Day, d1, d2));
            // Weekday counts whole weeks: 77 / 7 = 11.
            Assert.Equal(11, ValueConverter.DateDiff(DateInterval.Weekday, d1, d2));
            Assert.Equal(-77, ValueConverter.DateDiff(DateInterval.Day, d2, d1));
        }

        [Fact]
        public void Text_helpers_collapse_spaces_and_find_words_apart()
        {
            Assert.Equal("conto economico finale", ValueConverter.NoDoubleSpace("  conto   economico  finale "));
            Assert.Equal(3, ValueConverter.IndexOf("Il conto    finale", "CONTO", "finale"));
            Assert.Equal(-1, ValueConverter.IndexOf("Il conto finale", "finale", "conto"));
            // Text that is not fully numeric gives 0.
            Assert.Equal(0, ValueConverter.Int("12a"));
            Assert.True(ValueConverter.BitToBoolean(true));
            Assert.Equal("007", ValueConverter.MakeZ(7, 3));
        }
    }
}
