/*
 * Turns the event details captured by the constructor into iCalendar text when ToString is called.
 * ToString first picks a date format from the all-day flag. It then writes the event lines,
 * wrapping them in VCALENDAR lines for CalComplete. AppendLine uses Environment.NewLine, so line
 * breaks follow the platform. The text ends without a trailing line break.
 */
using System;
using System.Globalization;
using System.Text;

namespace QR_Coder.QrCode.PayloadGenerators
{
    /// <summary>
    /// Builds an iCalendar event, alone (Universal) or inside a VCALENDAR (CalComplete). An empty
    /// or null subject, description or location is left out.
    /// </summary>
    public sealed class CalendarEvent : GeneratorBase
    {
        #region Fields

        private readonly string _subject;

        private readonly string _description;

        private readonly string _location;

        private readonly DateTime _start;

        private readonly DateTime _end;

        /// <summary>
        /// When set, both DTSTART and DTEND lose their time of day, so an end at 18:30 is written
        /// as its date alone.
        /// </summary>
        private readonly bool _allDayEvent;

        /// <summary>
        /// Only CalComplete is tested for, so any other value gives a bare VEVENT.
        /// </summary>
        private readonly EventEncoding _encoding;

        #endregion

        #region c'tors

        /// <summary>
        /// Values are stored unchecked; null text fields are allowed and are simply left out of the
        /// output.
        /// </summary>
        public CalendarEvent(
            string subject,
            string description,
            string location,
            DateTime start,
            DateTime end,
            bool allDayEvent,
            EventEncoding encoding)
        {
            this._subject = subject;
            this._description = description;
            this._location = location;
            this._start = start;
            this._end = end;
            this._allDayEvent = allDayEvent;
            this._encoding = encoding;
        }

        #endregion

        #region ovs

        public override string ToString()
        {
            // An all-day event gives dates alone, such as "20210926"; otherwise date and time,
            // such as "20210926T080000".
            var dateFormat = this._allDayEvent ? "yyyyMMdd" : "yyyyMMdd'T'HHmmss";

            StringBuilder eventString = new StringBuilder();

            // The VCALENDAR wrapper is opened before any event line, and it is closed only after
            // END:VEVENT.
            if (this._encoding == EventEncoding.CalComplete)
            {
                eventString.AppendLine("BEGIN:VCALENDAR");
                eventString.AppendLine("VERSION:2.0");
            }

            eventString.AppendLine("BEGIN:VEVENT");

            if (!string.IsNullOrEmpty(this._subject))
            {
                eventString.AppendLine("SUMMARY:" + this._subject);
            }

            if (!string.IsNullOrEmpty(this._description))
            {
                eventString.AppendLine("DESCRIPTION:" + this._description);
            }

            if (!string.IsNullOrEmpty(this._location))
            {
                eventString.AppendLine("LOCATION:" + this._location);
            }

            // The DateTime is formatted as it stands, with no time zone conversion and no Z
            // suffix. The invariant culture keeps the digits and separators the same on every
            // system locale.
            eventString.AppendLine("DTSTART:" + this._start.ToString(dateFormat, CultureInfo.InvariantCulture));
            eventString.AppendLine("DTEND:" + this._end.ToString(dateFormat, CultureInfo.InvariantCulture));
            // END:VEVENT uses Append, not AppendLine, so a bare event has no trailing break. For
            // CalComplete, the break is added just before END:VCALENDAR.
            eventString.Append("END:VEVENT");

            if (this._encoding == EventEncoding.CalComplete)
            {
                eventString.AppendLine();
                eventString.Append("END:VCALENDAR");
            }

            return eventString.ToString();
        }

        #endregion
    }
}
