// Stand-in for the phone's calendar, which can't be had here: it holds the appointments that
// the stand-in phone or a test puts in it.
namespace Microsoft.Phone.UserData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Appointment
    {
        public DateTime StartTime { get; set; }

        public string Subject { get; set; }

        public bool IsAllDayEvent { get; set; }
    }

    public class AppointmentsSearchEventArgs : EventArgs
    {
        public IEnumerable<Appointment> Results { get; internal set; }
    }

    public class Appointments
    {
        /// <summary>
        ///     The calendar's appointments.
        /// </summary>
        public static readonly List<Appointment> Calendar = new List<Appointment>();

        public event EventHandler<AppointmentsSearchEventArgs> SearchCompleted;

        /// <summary>
        ///     Raises SearchCompleted with the appointments that start between the two times,
        ///     earliest first, at most maximumItems.
        /// </summary>
        public void SearchAsync(DateTime startTimeInclusive, DateTime endTimeInclusive, int maximumItems, object state)
        {
            List<Appointment> results = Calendar.Where(a => a.StartTime >= startTimeInclusive && a.StartTime <= endTimeInclusive)
                .OrderBy(a => a.StartTime).Take(maximumItems).ToList();
            this.SearchCompleted?.Invoke(this, new AppointmentsSearchEventArgs { Results = results });
        }
    }
}
