/*
 * Checks action 4, which loads a worksheet from an .xlsx file into a table named by the job.
 * Planilha copies the test workbook into the program's planilhas folder, a job names the file and
 * worksheet, and after Rodar the table holds that sheet's rows. A failed import must log FALHA and
 * leave the existing table as it was.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace EnviarEmail.Tests
{
    public class ImportacaoTests
    {
        private static void Planilha(Programa programa)
        {
            // The workbook is read from the dados folder beside the test assembly, so it has to be
            // copied to the build output.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dados", "vendas.xlsx"), Path.Combine(programa.Pasta, "planilhas", "vendas.xlsx"));
        }

        /// <summary>
        /// Worksheet VENDAS of tests/dados/vendas.xlsx (after a sheet Resumo): Produto,
        /// Quantidade, Observacao; Caneta 10 it's blue; Lápis (empty) ok; Caderno 3 capa dura.
        /// </summary>
        [Theory]
        [InlineData("ORACLE", "VARCHAR (4000)")]
        [InlineData("ORACLEMANAGED", "NUMBER")]
        [InlineData("SQL", "VARCHAR (4000)")]
        public void Acao4TrocaATabelaPelaPlanilha(string dataBase, string tipoQuantidade)
        {
            DateTime hoje = DateTime.Now;
            using (Programa programa = new Programa(dataBase))
            {
                Planilha(programa);
                programa.Disparo(1, 4);
                // With no WHERE this flags every trigger, and trigger 1 is the only one, making it
                // due today.
                programa.Sql("UPDATE BIAGENDAMENTOSXDISPAROS SET MES" + hoje.ToString("MM") + " = 1, DIA" + hoje.ToString("dd") + " = 1");
                programa.Agendamento(1, 1, 4, "vendas.xlsx", "VENDAS");

                programa.Rodar();
                // Clearing the logs makes the job due again, so the second run meets an existing
                // VENDAS and must replace its rows; any duplicates would show in the sorted
                // result.
                programa.Sql("DELETE FROM BIAGENDAMENTOSLOGS");
                programa.Rodar();

                // Lápis has an empty quantity, so TRIM leaves an empty middle field; the
                // apostrophe in it's blue must survive the import.
                Assert.Equal(new[] { "Caderno|3|capa dura", "Caneta|10|it's blue", "Lápis||ok" },
                    programa.Consulta("SELECT PRODUTO || '|' || TRIM(QUANTIDADE) || '|' || OBSERVACAO FROM VENDAS ORDER BY 1").Select(l => (string)l[0]));
                // Only ORACLEMANAGED creates QUANTIDADE as NUMBER; the other settings use VARCHAR
                // (4000) for every column.
                Assert.Equal(new[] { "PRODUTO VARCHAR (4000)", "QUANTIDADE " + tipoQuantidade, "OBSERVACAO VARCHAR (4000)" },
                    programa.Consulta("SELECT upper(name || ' ' || type) FROM pragma_table_info('VENDAS') ORDER BY cid").Select(l => (string)l[0]));
                Assert.Equal(new[] { "SUCESSO: " }, programa.Logs(1));
            }
        }

        [Fact]
        public void Acao4SemNomeDeTabelaOuSemArquivoFalhaEMantemATabela()
        {
            using (Programa programa = new Programa("ORACLE"))
            {
                Planilha(programa);
                programa.Sql("CREATE TABLE VENDAS (PRODUTO VARCHAR2(50))");
                programa.Sql("INSERT INTO VENDAS VALUES ('Antigo')");
                programa.Disparo(1, 1);
                // A blank table name must fail with that name, a single space, after the colon.
                programa.Agendamento(1, 1, 4, "vendas.xlsx", " ");
                programa.Disparo(2, 1);
                programa.Agendamento(2, 2, 4, "nao-existe.xlsx", "VENDAS");

                programa.Rodar();

                Assert.Equal(new[] { "FALHA:Nome inválido:  " }, programa.Logs(1));
                Assert.StartsWith("FALHA:", Assert.Single(programa.Logs(2)));
                // VENDAS keeps its one old row, so neither failure drops or refills the table.
                Assert.Equal("Antigo", Assert.Single(programa.Consulta("SELECT PRODUTO FROM VENDAS"))[0]);
            }
        }
    }
}
