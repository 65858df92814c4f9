/*
 * Extension methods that format a date in the Persian calendar as year/MM/dd; for example, year
 * 1402, month 7, day 5 gives 1402/07/05.
 */
using System;
using System.Globalization;

namespace SynoTia.Services.Extations
{
    public static class DateToShamsi
    {
        public static string ToShamsi(this DateTime date)
        {
            PersianCalendar pc = new PersianCalendar();
            return $"{pc.GetYear(date)}/{pc.GetMonth(date):00}/{pc.GetDayOfMonth(date):00}";
        }



        public static string ToShamsiOffset(this DateTimeOffset date)
        {
            // The offset's own clock time is used as it is, without conversion to local time or
            // UTC.
            var dt = date.DateTime;
            PersianCalendar pc = new PersianCalendar();
            return $"{pc.GetYear(dt)}/{pc.GetMonth(dt):00}/{pc.GetDayOfMonth(dt):00}";

        }
    }
}
