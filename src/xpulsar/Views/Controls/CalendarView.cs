namespace xpulsar.Views.Controls
{
    public enum CalendarMode { detail, day, week, month, year };
    public interface ICalendarTimeline
    {
        // Calculate the scrollable offset for the hour
        int GetScrollableYOffsetForHour(int hour);
    }
}
