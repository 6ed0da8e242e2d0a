// Stand-in for Oracle's ADO.NET clients (Oracle.DataAccess.Client and
// Oracle.ManagedDataAccess.Client), which are not served for net48. This one source is built
// twice, once for each namespace. It plays the Oracle server on a SQLite file named by the
// connection string's Data Source, and emulates only the Oracle that EnviarEmail's SQL uses.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Stubs;

#if GERENCIADO
namespace Oracle.ManagedDataAccess.Client
#else
namespace Oracle.DataAccess.Client
#endif
{
    public class OracleConnection : IDisposable
    {
        internal SqliteConnection Conexao;

        static OracleConnection()
        {
            foreach (Type funcao in new[] { typeof(Sysdate), typeof(Nvl), typeof(ToDate), typeof(ToChar), typeof(Trunc), typeof(Listagg) })
            {
                SqliteFunction.RegisterFunction(funcao);
            }
        }

        public OracleConnection(string connectionString)
        {
            DbConnectionStringBuilder partes = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Conexao = new SqliteConnection("Data Source=" + partes["Data Source"] + ";DateTimeFormat=JulianDay");
        }

        public void Open()
        {
            Conexao.Open();
            using (SqliteCommand dual = new SqliteCommand("CREATE TEMP VIEW IF NOT EXISTS DUAL AS SELECT 'X' AS DUMMY", Conexao))
            {
                dual.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            Conexao.Close();
        }

        public void Dispose()
        {
            Conexao.Dispose();
        }
    }

    public class OracleCommand
    {
        private readonly OracleConnection conexao;

        public string CommandText { get; set; }
        public int CommandTimeout { get; set; }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            conexao = connection;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand comando = Comando())
            {
                return comando.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            DataTableReader leitor = ExecuteReader().Leitor;
            return leitor.Read() ? leitor.GetValue(0) : null;
        }

        /// <summary>
        /// The whole result is read at once, so the command can be given a new text and run
        /// again while this reader is still open, as with Oracle.
        /// </summary>
        public OracleDataReader ExecuteReader()
        {
            DataTable tabela = new DataTable();
            using (SqliteCommand comando = Comando())
            using (SqliteDataReader leitor = comando.ExecuteReader())
            {
                for (int i = 0; i < leitor.FieldCount; i++)
                {
                    // Unquoted Oracle names come back upper-cased.
                    tabela.Columns.Add(leitor.GetName(i).ToUpperInvariant(), typeof(object));
                }
                while (leitor.Read())
                {
                    object[] valores = new object[leitor.FieldCount];
                    for (int i = 0; i < leitor.FieldCount; i++)
                    {
                        object valor = leitor.GetValue(i);
                        // NUMBER comes back as decimal, and DATE as DateTime.
                        valores[i] = valor is long || valor is double ? Convert.ToDecimal(valor) : valor;
                    }
                    tabela.Rows.Add(valores);
                }
            }
            return new OracleDataReader(tabela);
        }

        private SqliteCommand Comando()
        {
            return new SqliteCommand(Traduzir(CommandText), conexao.Conexao) { CommandTimeout = CommandTimeout };
        }

        /// <summary>
        /// Rewrites the Oracle that SQLite lacks, outside string literals: LISTAGG's WITHIN GROUP
        /// becomes a third argument, SYSDATE a function call, and division is never integer.
        /// </summary>
        internal static string Traduzir(string sql)
        {
            return Literais.Fora(sql, codigo =>
            {
                codigo = Regex.Replace(codigo, @"LISTAGG\s*\(([^()]*),([^()]*)\)\s*WITHIN\s+GROUP\s*\(\s*ORDER\s+BY\s+([^()]*)\)", "LISTAGG($1,$2,$3)", RegexOptions.IgnoreCase);
                codigo = Regex.Replace(codigo, @"\bSYSDATE\b(?!\s*\()", "SYSDATE()", RegexOptions.IgnoreCase);
                return codigo.Replace("/", "*1.0/");
            });
        }
    }

    public class OracleDataReader
    {
        internal readonly DataTableReader Leitor;

        internal OracleDataReader(DataTable tabela)
        {
            Leitor = tabela.CreateDataReader();
        }

        public bool Read()
        {
            return Leitor.Read();
        }

        public string GetString(int i)
        {
            return Leitor.GetString(i);
        }

        public decimal GetDecimal(int i)
        {
            return Leitor.GetDecimal(i);
        }
    }

    public class OracleDataAdapter
    {
        private readonly OracleCommand comando;

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            comando = selectCommand;
        }

        /// <summary>
        /// Appends the rows to those already in the table.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            int antes = dataTable.Rows.Count;
            dataTable.Load(comando.ExecuteReader().Leitor);
            return dataTable.Rows.Count - antes;
        }
    }

    [SqliteFunction(Name = "SYSDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class Sysdate : Relogio
    {
    }

    [SqliteFunction(Name = "NVL", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class Nvl : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] == null || args[0] is DBNull ? args[1] : args[0];
        }
    }

    [SqliteFunction(Name = "TO_DATE", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class ToDate : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Datas.Juliano(DateTime.ParseExact(args[0].ToString(), Mascara(args[1].ToString()), CultureInfo.InvariantCulture));
        }

        internal static string Mascara(string formato)
        {
            return formato.ToLowerInvariant().Replace("hh24", "HH").Replace("mi", "§").Replace("mm", "MM").Replace("§", "mm");
        }
    }

    [SqliteFunction(Name = "TO_CHAR", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class ToChar : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime data = Datas.Data(args[0]);
            switch (args[1].ToString().ToUpperInvariant())
            {
                case "D":
                    // Sunday is day 1.
                    return ((int)data.DayOfWeek + 1).ToString(CultureInfo.InvariantCulture);
                case "MONTH":
                    // Oracle pads month names to the longest one.
                    return data.ToString("MMMM", CultureInfo.InvariantCulture).ToUpperInvariant().PadRight(9);
                default:
                    return data.ToString(ToDate.Mascara(args[1].ToString()), CultureInfo.InvariantCulture);
            }
        }
    }

    [SqliteFunction(Name = "TRUNC", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class Trunc : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Datas.Juliano(Datas.Data(args[0]).Date);
        }
    }

    /// <summary>
    /// LISTAGG(value, separator, order key): the values joined in the order of their keys.
    /// </summary>
    [SqliteFunction(Name = "LISTAGG", Arguments = 3, FuncType = FunctionType.Aggregate)]
    internal class Listagg : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            List<object[]> linhas = (List<object[]>)(contextData ?? (contextData = new List<object[]>()));
            if (args[0] != null && !(args[0] is DBNull))
            {
                linhas.Add(args);
            }
        }

        public override object Final(object contextData)
        {
            List<object[]> linhas = (List<object[]>)contextData;
            if (linhas == null || linhas.Count == 0)
            {
                return null;
            }
            return string.Join(linhas[0][1].ToString(), linhas.OrderBy(l => l[2] as IComparable).Select(l => Convert.ToString(l[0], CultureInfo.InvariantCulture)));
        }
    }
}
