/*
 * Runs the program end to end for each dataBase value and checks what it leaves behind: PDFs
 * removed from its folder, action 2 jobs run as SQL with a SUCESSO or FALHA log, a condition that
 * must yield 1, and each trigger type choosing only due jobs. Every test seeds triggers and jobs
 * through Disparo, Agendamento, Sql and Log, calls Rodar, then reads results back with Consulta
 * and Logs.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The runs share the display, the SMTP port and the SQL Server stand-in's port.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EnviarEmail.Tests
{
    public class ExecucaoTests
    {
        [Fact]
        public void UmaExecucaoApagaOsPdfsDeixadosETerminaSozinha()
        {
            using (Programa programa = new Programa("ORACLE"))
            {
                // The extension check ignores case, so OUTRO.Pdf must go as well, while nota.txt
                // must stay.
                string[] arquivos = { "antigo.pdf", "OUTRO.Pdf", "nota.txt" };
                foreach (string arquivo in arquivos)
                {
                    File.WriteAllText(Path.Combine(programa.Pasta, arquivo), "x");
                }

                programa.Rodar();

                // Select keeps the order of arquivos, so the expected array lines up with
                // antigo.pdf, OUTRO.Pdf and nota.txt in turn.
                Assert.Equal(new[] { false, false, true }, arquivos.Select(a => File.Exists(Path.Combine(programa.Pasta, a))));
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void Acao2RodaOComandoEGravaSucessoComInicioEFim(string dataBase)
        {
            using (Programa programa = new Programa(dataBase))
            {
                // The table is declared with Oracle types such as NUMBER and VARCHAR2 for every
                // dataBase value, SQL included.
                programa.Sql("CREATE TABLE CLIENTES (ID NUMBER, NOME VARCHAR2(50))");
                programa.Sql("INSERT INTO CLIENTES VALUES (1, 'antes')");
                programa.Disparo(1, 2);
                programa.Agendamento(1, 1, 2, "UPDATE CLIENTES SET NOME = 'depois' WHERE ID = 1");

                programa.Rodar();

                // Reading depois proves the UPDATE ran against the same database the test seeded.
                Assert.Equal("depois", programa.Consulta("SELECT NOME FROM CLIENTES")[0][0]);
                // Exactly one log row for job 1, holding SUCESSO, a colon and a space with no
                // message after it.
                Assert.Equal(new[] { "SUCESSO: " }, programa.Logs(1));
                // julianday is an SQLite function, so the dates compare as day numbers and each
                // comparison gives 1 when true: start not after end, end not in the future, and
                // start within the last five minutes.
                object[] log = programa.Consulta("SELECT DATAINICIO <= DATAFIM, DATAFIM <= julianday('now', 'localtime'), DATAINICIO > julianday('now', 'localtime', '-5 minutes') FROM BIAGENDAMENTOSLOGS")[0];
                // The comparisons come back as 64-bit integers, hence 1L.
                Assert.Equal(new object[] { 1L, 1L, 1L }, log);
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void Acao2ComComandoInvalidoGravaFalhaComOErro(string dataBase)
        {
            using (Programa programa = new Programa(dataBase))
            {
                programa.Disparo(1, 2);
                // ATUALIZAR CLIENTES is not valid SQL, so the job fails and its single log must
                // quote the command word.
                programa.Agendamento(1, 1, 2, "ATUALIZAR CLIENTES");

                programa.Rodar();

                string log = Assert.Single(programa.Logs(1));
                Assert.StartsWith("FALHA:", log);
                Assert.Contains("ATUALIZAR", log);
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void ACondicaoPrecisaDevolver1(string dataBase)
        {
            using (Programa programa = new Programa(dataBase))
            {
                programa.Sql("CREATE TABLE RODADAS (ID NUMBER)");
                // SELECT 0 yields 0, so job 1 must not run.
                programa.Disparo(1, 1, "SELECT 0" + programa.Dual);
                programa.Agendamento(1, 1, 2, "INSERT INTO RODADAS VALUES (1)");
                // COUNT(*) over a single row yields 1, so job 2 runs.
                programa.Disparo(2, 1, "SELECT COUNT(*)" + programa.Dual);
                programa.Agendamento(2, 2, 2, "INSERT INTO RODADAS VALUES (2)");
                // A blank condition counts as no condition, so job 3 runs.
                programa.Disparo(3, 1, " ");
                programa.Agendamento(3, 3, 2, "INSERT INTO RODADAS VALUES (3)");
                // No rows counts as not 1, and the jobs after it still run.
                programa.Disparo(4, 1, "SELECT 1" + programa.Dual + " WHERE 1 = 0");
                programa.Agendamento(4, 4, 2, "INSERT INTO RODADAS VALUES (4)");

                programa.Rodar();

                // Only rows 2 and 3 may exist: a 0 and an empty result both keep their job from
                // running.
                Assert.Equal(new object[] { 2L, 3L }, programa.Consulta("SELECT ID FROM RODADAS ORDER BY ID").Select(l => l[0]));
                // A job held back by its condition writes no log at all.
                Assert.Empty(programa.Logs(1));
            }
        }

        /// <summary>
        /// One job due and one not due for each trigger type; a second run finds nothing due.
        /// </summary>
        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void OsDisparosEscolhemSoOsAgendamentosDevidos(string dataBase)
        {
            DateTime agora = DateTime.Now;
            using (Programa programa = new Programa(dataBase))
            {
                // Type 1: once, until a SUCESSO log exists.
                programa.Disparo(10, 1);
                // Job 10 has no log, so the first run runs it and the second finds its SUCESSO log
                // and skips it.
                programa.Agendamento(10, 10, 2, "SELECT 1");
                programa.Disparo(11, 1);
                programa.Agendamento(11, 11, 2, "SELECT 1");
                // Job 11 already has a SUCESSO log, so it never runs.
                programa.Log(11, "SUCESSO", "-30 days");
                // Type 2: every RECORRENCIA days + hours + minutes, inside the hour window.
                programa.Disparo(20, 2);
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET RECORRENCIAHORA = 1 WHERE IDDISPARO = 20");
                programa.Agendamento(20, 20, 2, "SELECT 1");
                // Job 20 recurs hourly and last succeeded two hours ago, so it runs once; its new
                // log is then under an hour old.
                programa.Log(20, "SUCESSO", "-2 hours");
                programa.Disparo(21, 2);
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET RECORRENCIAMINUTO = 30 WHERE IDDISPARO = 21");
                programa.Agendamento(21, 21, 2, "SELECT 1");
                // Job 21 recurs every 30 minutes and last ran 20 minutes ago, so it is not due.
                programa.Log(21, "SUCESSO", "-20 minutes");
                // The hour window is put in the half of the day away from now: before noon 23:00
                // to 23:59, otherwise 00:00 to 01:00; at 14:10 the window is 00:00 to 01:00, so
                // job 22 never runs.
                programa.Disparo(22, 2, null, agora.Hour < 12 ? "23:00" : "00:00", agora.Hour < 12 ? "23:59" : "01:00");
                programa.Agendamento(22, 22, 2, "SELECT 1");
                // Type 3: on the flagged weekdays (DIASEMANA01 is Monday), once a day, up to
                // DATAFINAL whatever RECORRENCIA holds.
                string hoje = "DIASEMANA0" + (((int)agora.DayOfWeek + 6) % 7 + 1);
                programa.Disparo(30, 3);
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET " + hoje + " = 1, RECORRENCIA = 7 WHERE IDDISPARO = 30");
                programa.Agendamento(30, 30, 2, "SELECT 1");
                programa.Disparo(31, 3);
                // Job 31 is flagged on every weekday but today, so it never runs.
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET DIASEMANA01 = 1, DIASEMANA02 = 1, DIASEMANA03 = 1, DIASEMANA04 = 1, DIASEMANA05 = 1, DIASEMANA06 = 1, DIASEMANA07 = 1, " + hoje + " = 0 WHERE IDDISPARO = 31");
                programa.Agendamento(31, 31, 2, "SELECT 1");
                // Type 4: on the flagged months and days of the month, once that day of each year.
                string mes = "MES" + agora.ToString("MM");
                programa.Disparo(40, 4);
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET " + mes + " = 1, DIA" + agora.ToString("dd") + " = 1, RECORRENCIA = 7 WHERE IDDISPARO = 40");
                programa.Agendamento(40, 40, 2, "SELECT 1");
                programa.Disparo(41, 4);
                // Job 41 is flagged for tomorrow's day number, which is never today, so it never
                // runs.
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET " + mes + " = 1, DIA" + agora.AddDays(1).ToString("dd") + " = 1 WHERE IDDISPARO = 41");
                programa.Agendamento(41, 41, 2, "SELECT 1");
                programa.Disparo(42, 4);
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET " + mes + " = 1, DIA" + agora.ToString("dd") + " = 1 WHERE IDDISPARO = 42");
                programa.Agendamento(42, 42, 2, "SELECT 1");
                // Job 42 last ran a year ago, so it is due again; job 40 has no log and runs once
                // despite RECORRENCIA.
                programa.Log(42, "SUCESSO", "-1 year");

                programa.Rodar();
                programa.Rodar();

                // IDLOGAGENDAMENTO above 4 leaves out the four logs seeded above, keeping only
                // rows the two runs wrote.
                Assert.Equal(new[] { 10L, 20L, 30L, 40L, 42L }, programa.Consulta("SELECT IDAGENDAMENTO FROM BIAGENDAMENTOSLOGS WHERE IDLOGAGENDAMENTO > 4 ORDER BY 1").Select(l => Convert.ToInt64(l[0])));
            }
        }
    }
}
