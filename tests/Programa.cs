using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace EnviarEmail.Tests
{
    /// <summary>
    /// A working folder holding the built program, its settings and a database made from db/,
    /// as a scheduler would start it. Test data goes into the database with parameterised SQL.
    /// </summary>
    public class Programa : IDisposable
    {
        public readonly string Pasta = Path.Combine(Path.GetTempPath(), "enviaremail-" + Guid.NewGuid().ToString("N"));
        private readonly string saida = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string banco;
        private readonly Process sqlServer;

        /// <summary>
        /// What a SELECT of constants ends with in this database's SQL.
        /// </summary>
        public readonly string Dual;

        public Programa(string dataBase, int portaSmtp = 2525)
        {
            Dual = dataBase == "SQL" ? "" : " FROM DUAL";
            Directory.CreateDirectory(Path.Combine(Pasta, "planilhas"));
            foreach (string arquivo in new[] { "EnviarEmail.exe", "DevExpress.dll", "ExcelDataReader.dll", "Oracle.DataAccess.dll", "Oracle.ManagedDataAccess.dll" })
            {
                File.Copy(Path.Combine(saida, arquivo), Path.Combine(Pasta, arquivo));
            }
            banco = Path.Combine(Pasta, "banco.db");
            XDocument config = XDocument.Load(Path.Combine(saida, "modelo", "EnviarEmail.exe.config"));
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "DataBase").SetAttributeValue("value", dataBase);
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "Port").SetAttributeValue("value", portaSmtp);
            config.Descendants("add").Single(a => (string)a.Attribute("name") == "ConexaoOracle").SetAttributeValue("connectionString", "Data Source=" + banco);
            Sql(File.ReadAllText(Path.Combine(saida, "modelo", dataBase == "SQL" ? "sqlserver.sql" : "oracle.sql")));
            if (dataBase == "SQL")
            {
                // The SQL Server stand-in serves the same kind of file.
                int porta = Servidores.PortaLivre();
                sqlServer = Servidores.Iniciar("mono", "\"" + Path.Combine(saida, "SqlServer.exe") + "\" \"" + banco + "\" " + porta, porta);
                config.Descendants("add").Single(a => (string)a.Attribute("name") == "ConexaoSQL").SetAttributeValue("connectionString", "Data Source=127.0.0.1," + porta + ";Initial Catalog=bi;User Id=bi;Password=bi");
            }
            config.Save(Path.Combine(Pasta, "EnviarEmail.exe.config"));
        }

        public void Sql(string sql, params object[] valores)
        {
            Consulta(sql, valores);
        }

        public List<object[]> Consulta(string sql, params object[] valores)
        {
            using (SqliteConnection conexao = new SqliteConnection("Data Source=" + banco))
            using (SqliteCommand comando = new SqliteCommand(sql, conexao))
            {
                conexao.Open();
                for (int i = 0; i < valores.Length; i++)
                {
                    comando.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
                }
                List<object[]> linhas = new List<object[]>();
                using (SqliteDataReader leitor = comando.ExecuteReader())
                {
                    while (leitor.Read())
                    {
                        object[] linha = new object[leitor.FieldCount];
                        leitor.GetValues(linha);
                        linhas.Add(linha);
                    }
                }
                return linhas;
            }
        }

        /// <summary>
        /// A trigger active from yesterday to tomorrow, all day. Dates are Julian day numbers in
        /// local time, as the database stand-ins keep them.
        /// </summary>
        public void Disparo(int id, int tipo, string condicao = null, string horaInicio = "00:00", string horaFim = "23:59")
        {
            Sql("INSERT INTO BIAGENDAMENTOSXDISPAROS (IDDISPARO, IDTIPODISPARO, ATIVO, COMANDOCONDICAO, DATAINICIAL, DATAFINAL, HORAINICIORECORRENCIA, HORAFIMRECORRENCIA) " +
                "VALUES (@p0, @p1, 1, @p2, julianday('now', 'localtime', '-1 day'), julianday('now', 'localtime', '+1 day'), @p3, @p4)", id, tipo, condicao, horaInicio, horaFim);
        }

        public void Agendamento(int id, int disparo, int acao, string comando = null, string observacoes = null)
        {
            Sql("INSERT INTO BIAGENDAMENTOS VALUES (@p0, @p1, @p2, 'informação', @p3)", id, disparo, "Agendamento " + id, acao);
            Sql("INSERT INTO BIAGENDAMENTOACAOPROCESSO VALUES (@p0, @p1, @p2)", id, comando, observacoes);
        }

        /// <summary>
        /// The e-mail of job agendamento, under the same id.
        /// </summary>
        public void Email(int agendamento, string para, string cc, string cco, string assunto, string corpo)
        {
            Sql("INSERT INTO BIAGENDAMENTOACAOEMAIL VALUES (@p0, @p0, @p1, @p2, @p3, @p4, @p5)", agendamento, para, cc, cco, assunto, corpo);
        }

        /// <summary>
        /// Attaches a stored dashboard, with items named after the given ones and one parameter
        /// 'Cliente', to the e-mail of job agendamento, giving the parameter a stored value.
        /// </summary>
        public void Dashboard(int id, int agendamento, string titulo, int itemPorAnexo, string valor, params string[] itens)
        {
            string xml = "<Dashboard><Title Text=\"" + titulo + "\"/><Parameters><Parameter Name=\"Cliente\" Value=\"0\"/></Parameters><Items>" +
                string.Concat(itens.Select(i => "<Grid ComponentName=\"" + i + "\" Name=\"" + i + "\"/>")) + "</Items></Dashboard>";
            Sql("INSERT INTO BIDASHBOARDS VALUES (@p0, @p1)", id, xml);
            Sql("INSERT INTO BIANEXOSXDASHBOARDS VALUES (@p0, @p1, @p0, @p2)", id, agendamento, itemPorAnexo);
            Sql("INSERT INTO BIDASHBOARDSXPARAMETROS VALUES (@p0, 'Cliente', @p1)", id, valor);
        }

        /// <summary>
        /// A log row of an earlier run, started at now plus the SQLite date modifier quando.
        /// </summary>
        public void Log(int agendamento, string status, string quando)
        {
            Sql("INSERT INTO BIAGENDAMENTOSLOGS SELECT IFNULL(MAX(IDLOGAGENDAMENTO), 0) + 1, @p0, 0, julianday('now', 'localtime', @p2), julianday('now', 'localtime', @p2), @p1, 1, ' ' FROM BIAGENDAMENTOSLOGS", agendamento, status, quando);
        }

        /// <summary>
        /// The SUCESSO and FALHA rows of one job, as status and message, oldest first.
        /// </summary>
        public List<string> Logs(int agendamento)
        {
            return Consulta("SELECT MENSAGEMSTATUS || ':' || MENSAGEM FROM BIAGENDAMENTOSLOGS WHERE IDAGENDAMENTO = @p0 ORDER BY IDLOGAGENDAMENTO", agendamento)
                .Select(l => (string)l[0]).ToList();
        }

        /// <summary>
        /// Starts the program as the scheduler does and waits for it to end by itself.
        /// </summary>
        public void Rodar()
        {
            ProcessStartInfo inicio = new ProcessStartInfo("mono", "EnviarEmail.exe") { WorkingDirectory = Pasta, UseShellExecute = false };
            using (Process processo = Process.Start(inicio))
            {
                Stopwatch relogio = Stopwatch.StartNew();
                while (!processo.WaitForExit(1000))
                {
                    Assert.True(relogio.Elapsed < TimeSpan.FromSeconds(90), "o programa não terminou");
                }
                Assert.Equal(0, processo.ExitCode);
            }
        }

        public void Dispose()
        {
            if (sqlServer != null)
            {
                sqlServer.Kill();
                sqlServer.WaitForExit();
            }
            Directory.Delete(Pasta, true);
        }
    }
}
