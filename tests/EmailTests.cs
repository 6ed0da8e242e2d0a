/*
 * End-to-end checks against a real SMTP server. Each test opens a Correio on a free port and a
 * Programa aimed at it, stores its rows through Programa's helpers and calls Rodar once. It then
 * inspects the messages in the maildir and the lines that Logs(1) returns. The theories repeat
 * each case for ORACLE, ORACLEMANAGED and SQL. With 1 as the third argument of Agendamento one
 * message goes out; with 3 one goes out per row of the stored query, its #NAME# markers filled
 * from that row.
 */
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using Xunit;

namespace EnviarEmail.Tests
{
    public class EmailTests
    {
        /// <summary>
        /// Undoes the attachment's transfer encoding and reads the bytes as Windows-1252, the
        /// encoding the dashboard stub writes with, so a parameter shows as the PDF string
        /// '(Cliente = 42)', parentheses included.
        /// </summary>
        private static string Texto(MimePart anexo)
        {
            using (MemoryStream pdf = new MemoryStream())
            {
                anexo.Content.DecodeTo(pdf);
                return Encoding.GetEncoding(1252).GetString(pdf.ToArray());
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void Acao1EnviaUmaMensagemComOsDashboardsEmPdf(string dataBase)
        {
            using (Correio correio = new Correio())
            using (Programa programa = new Programa(dataBase, correio.Porta))
            {
                programa.Disparo(1, 1);
                programa.Agendamento(1, 1, 1);
                programa.Email(1, "ana@exemplo.com;bia@exemplo.com", "chefe@exemplo.com", " ", "Relatório", "<p>Olá</p>");
                programa.Dashboard(1, 1, "Vendas", 1, "42", "grade", "grafico");
                programa.Dashboard(2, 1, "Estoque", 0, "Centro", "grade");
                // No stored value: the parameter keeps its default, not the one before.
                programa.Dashboard(3, 1, "Metas", 0, "x", "grade");
                programa.Sql("DELETE FROM BIDASHBOARDSXPARAMETROS WHERE IDANEXODASHBOARD = 3");

                programa.Rodar();

                MimeMessage mensagem = Assert.Single(correio.Mensagens());
                // The ';'-joined list stored above must come out as two separate To mailboxes, in
                // the stored order.
                Assert.Equal(new[] { "ana@exemplo.com", "bia@exemplo.com" }, mensagem.To.Mailboxes.Select(m => m.Address));
                Assert.Equal("chefe@exemplo.com", Assert.Single(mensagem.Cc.Mailboxes).Address);
                Assert.Equal("Relatório", mensagem.Subject);
                // Mono writes a UTF-8 body with its byte order mark.
                Assert.Equal("<p>Olá</p>", mensagem.HtmlBody.TrimStart('\uFEFF'));
                MimePart[] anexos = mensagem.Attachments.Cast<MimePart>().ToArray();
                // Vendas, stored with 1 after its title, gives one PDF per item named 'title -
                // item'. Estoque and Metas, stored with 0, each give one PDF of the whole
                // dashboard named 'title(id)'. Every name ends with a count that runs over the
                // whole message, 1 to 4.
                Assert.Equal(new[] { "Vendas - grade1.pdf", "Vendas - grafico2.pdf", "Estoque(2)3.pdf", "Metas(3)4.pdf" }, anexos.Select(a => a.FileName));
                Assert.All(anexos.Take(2), a => Assert.Contains("(Cliente = 42)", Texto(a)));
                Assert.Contains("(Cliente = Centro)", Texto(anexos[2]));
                Assert.Contains("(Cliente = 0)", Texto(anexos[3]));
                Assert.StartsWith("%PDF-", Texto(anexos[2]));
                // One log line per message sent, 'SUCESSO: ' with nothing after it when all went
                // well.
                Assert.Equal(new[] { "SUCESSO: " }, programa.Logs(1));
                // Exported PDFs must not outlive the run: none may be left in the program's folder
                // once the message has gone.
                Assert.Empty(Directory.GetFiles(programa.Pasta, "*.pdf"));
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void Acao1SemDashboardEnviaSemAnexos(string dataBase)
        {
            using (Correio correio = new Correio())
            using (Programa programa = new Programa(dataBase, correio.Porta))
            {
                programa.Disparo(1, 1);
                programa.Agendamento(1, 1, 1);
                programa.Email(1, "equipe@firma.com;rh@firma.com", " ", " ", "Reunião às 10h", "<p>Sala 3</p>");

                programa.Rodar();

                MimeMessage mensagem = Assert.Single(correio.Mensagens());
                Assert.Equal(2, mensagem.To.Count);
                Assert.Empty(mensagem.Attachments);
                Assert.Equal(new[] { "SUCESSO: " }, programa.Logs(1));
            }
        }

        [Fact]
        public void Acao1ComCopiasVaziasEnviaSemCopia()
        {
            using (Correio correio = new Correio())
            using (Programa programa = new Programa("ORACLE", correio.Porta))
            {
                programa.Disparo(1, 1);
                programa.Agendamento(1, 1, 1);
                // An empty Cc field, and a null in the field after it, must leave the message with
                // no Cc at all.
                programa.Email(1, "ana@exemplo.com", "", null, "Relatório", "<p>Olá</p>");

                programa.Rodar();

                MimeMessage mensagem = Assert.Single(correio.Mensagens());
                Assert.Empty(mensagem.Cc);
                Assert.Equal(new[] { "SUCESSO: " }, programa.Logs(1));
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void Acao3EnviaUmaMensagemPorLinhaComOsValoresDaLinha(string dataBase)
        {
            using (Correio correio = new Correio())
            using (Programa programa = new Programa(dataBase, correio.Porta))
            {
                programa.Sql("CREATE TABLE CONTATOS (EMAIL VARCHAR2(100), ASSUNTO VARCHAR2(100), CC VARCHAR2(100), PARAMETRO1 VARCHAR2(10), NOME VARCHAR2(50))");
                programa.Sql("INSERT INTO CONTATOS VALUES ('ana@exemplo.com', 'Para Ana', 'chefe@exemplo.com', '7', 'Ana'), ('bia@exemplo.com', 'Para Bia', 'gerente@exemplo.com', '9', 'Bia')");
                programa.Disparo(1, 1);
                // The query names its columns in lower case while the markers are upper case. For
                // the SQL database, whose server returns names as written, a marker must therefore
                // match its column without regard to case.
                programa.Agendamento(1, 1, 3, "SELECT email, assunto, cc, parametro1, nome FROM CONTATOS ORDER BY NOME");
                programa.Email(1, "#EMAIL#", "#CC#", null, "#ASSUNTO#", "Olá #NOME#");
                // The dashboard parameter takes a marker too, so each row's PARAMETRO1 (7 for Ana,
                // 9 for Bia) must end up in that message's PDF.
                programa.Dashboard(1, 1, "Vendas", 0, "#PARAMETRO1#", "grade");

                programa.Rodar();

                // Ordered by subject because the maildir lists its files in no fixed order; after
                // this mensagens[0] is Ana's and mensagens[1] Bia's.
                MimeMessage[] mensagens = correio.Mensagens().OrderBy(m => m.Subject).ToArray();
                Assert.Equal(new[] { "Para Ana", "Para Bia" }, mensagens.Select(m => m.Subject));
                Assert.Equal(new[] { "ana@exemplo.com", "bia@exemplo.com" }, mensagens.Select(m => m.To.Mailboxes.Single().Address));
                Assert.Equal(new[] { "chefe@exemplo.com", "gerente@exemplo.com" }, mensagens.Select(m => m.Cc.Mailboxes.Single().Address));
                Assert.Equal(new[] { "Olá Ana", "Olá Bia" }, mensagens.Select(m => m.HtmlBody));
                Assert.Contains("(Cliente = 7)", Texto((MimePart)mensagens[0].Attachments.Single()));
                Assert.Contains("(Cliente = 9)", Texto((MimePart)mensagens[1].Attachments.Single()));
                Assert.Equal(new[] { "SUCESSO: ", "SUCESSO: " }, programa.Logs(1));
            }
        }

        [Theory]
        [InlineData("ORACLE")]
        [InlineData("ORACLEMANAGED")]
        [InlineData("SQL")]
        public void Acao3ComEnderecoRuimFalhaSoAquelaLinha(string dataBase)
        {
            using (Correio correio = new Correio())
            using (Programa programa = new Programa(dataBase, correio.Porta))
            {
                programa.Disparo(1, 1);
                // The first row's address can't be parsed, yet the second row must still be sent;
                // programa.Dual is appended after each SELECT that names no table.
                programa.Agendamento(1, 1, 3, "SELECT 'isto não é endereço' AS EMAIL, 'A' AS NOME" + programa.Dual + " UNION ALL SELECT 'bia@exemplo.com', 'B'" + programa.Dual);
                programa.Email(1, "#EMAIL#", null, null, "Aviso", "#NOME#");

                programa.Rodar();

                Assert.Equal("B", Assert.Single(correio.Mensagens()).HtmlBody);
                // Both rows leave a log line, in query order: the failure first, then the success.
                Assert.Equal(2, programa.Logs(1).Count);
                Assert.StartsWith("FALHA:", programa.Logs(1)[0]);
                Assert.Equal("SUCESSO: ", programa.Logs(1)[1]);
            }
        }
    }
}
