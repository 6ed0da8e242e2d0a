// Shared by the database stand-ins (stubs/Oracle and stubs/SqlServer): dates are kept in the
// SQLite file as Julian day numbers in local time, so that comparisons and date + days work.
using System;
using System.Globalization;

namespace Stubs
{
    internal static class Datas
    {
        internal static double Juliano(DateTime data)
        {
            return data.ToOADate() + 2415018.5;
        }

        internal static DateTime Data(object juliano)
        {
            return juliano is DateTime data ? data : DateTime.FromOADate(Convert.ToDouble(juliano, CultureInfo.InvariantCulture) - 2415018.5);
        }

        /// <summary>
        /// Now, to the second, as a database clock gives it.
        /// </summary>
        internal static double Agora()
        {
            DateTime agora = DateTime.Now;
            return Juliano(agora.AddTicks(-(agora.Ticks % TimeSpan.TicksPerSecond)));
        }
    }
}
