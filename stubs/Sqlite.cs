// Shared by the database stand-ins (stubs/Oracle and stubs/SqlServer), which both run SQL on a
// SQLite file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs
{
    /// <summary>
    /// Dates are kept as Julian day numbers in local time, so that comparisons and date + days
    /// work.
    /// </summary>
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

    /// <summary>
    /// The database clock: now, to the second.
    /// </summary>
    internal abstract class Relogio : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Datas.Agora();
        }
    }

    internal static class Literais
    {
        /// <summary>
        /// What a string literal stands as while traduzir rewrites the rest of the SQL.
        /// </summary>
        internal const string Padrao = "\u0001\\d+\u0002";

        internal static string Fora(string sql, Func<string, string> traduzir)
        {
            List<string> literais = new List<string>();
            string codigo = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literais.Add(m.Value); return "\u0001" + (literais.Count - 1) + "\u0002"; });
            return Regex.Replace(traduzir(codigo), "\u0001(\\d+)\u0002", m => literais[int.Parse(m.Groups[1].Value)]);
        }
    }
}
