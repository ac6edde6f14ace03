// Stand-in for the DateInterval enum of Microsoft.VisualBasic.dll, which Mono does not ship
// (and the NuGet package Microsoft.VisualBasic lacks): same members and values as the VB runtime's.
namespace Microsoft.VisualBasic
{
    public enum DateInterval
    {
        Year = 0,
        Quarter = 1,
        Month = 2,
        DayOfYear = 3,
        Day = 4,
        WeekOfYear = 5,
        Weekday = 6,
        Hour = 7,
        Minute = 8,
        Second = 9
    }
}
