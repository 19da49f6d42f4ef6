// The game's weekday numbers for MonoTimer.IsWeekdayMatch (DayOfWeek numbering).
namespace NetworkFrame
{
    public static class WeekDay
    {
        public const int SUNDAY = (int)System.DayOfWeek.Sunday;
        public const int SATURDAY = (int)System.DayOfWeek.Saturday;
    }
}
