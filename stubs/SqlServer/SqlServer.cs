// Stand-in for SQL Server, which can't be had here: a small server on 127.0.0.1 that speaks
// enough TDS for the framework's SqlClient (pre-login without encryption, login, SQL batch) and
// runs each batch on a SQLite file, through a shim for only the T-SQL that EnviarEmail's SQL uses.
// Result columns go back as text; errors as SQL errors carrying the message.
//   mono SqlServer.exe <database file> [port, 1433 if left out]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Stubs;

namespace SqlServer
{
    public static class Servidor
    {
        private static string banco;

        public static void Main(string[] args)
        {
            banco = args[0];
            foreach (Type funcao in new[] { typeof(GetDate), typeof(SysDateTime), typeof(Converter), typeof(DateAdd), typeof(DatePart), typeof(Data) })
            {
                SqliteFunction.RegisterFunction(funcao);
            }
            TcpListener ouvinte = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 1433);
            ouvinte.Start();
            while (true)
            {
                TcpClient cliente = ouvinte.AcceptTcpClient();
                new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
            }
        }

        private static void Atender(TcpClient cliente)
        {
            using (cliente)
            using (NetworkStream rede = cliente.GetStream())
            using (SqliteConnection conexao = new SqliteConnection("Data Source=" + banco + ";DateTimeFormat=JulianDay"))
            {
                conexao.Open();
                try
                {
                    while (true)
                    {
                        byte tipo;
                        byte[] mensagem = Ler(rede, out tipo);
                        // Only pre-login, login, SQL batch and attention are answered; any other
                        // packet, such as the RPC request (type 3) that SqlClient sends for a
                        // command with parameters, is read and left without reply, where SQL
                        // Server would run it.
                        if (tipo == 0x12)
                        {
                            Enviar(rede, PreLogin());
                        }
                        else if (tipo == 0x10)
                        {
                            // Any login is accepted: user name and password are never read, where
                            // SQL Server refuses wrong credentials.
                            Enviar(rede, Login(mensagem));
                        }
                        else if (tipo == 0x01)
                        {
                            // The batch text follows the ALL_HEADERS block, whose first four bytes
                            // give its length.
                            int cabecalhos = BitConverter.ToInt32(mensagem, 0);
                            Enviar(rede, Executar(conexao, Encoding.Unicode.GetString(mensagem, cabecalhos, mensagem.Length - cabecalhos)));
                        }
                        else if (tipo == 0x06)
                        {
                            // Attention: acknowledged with a DONE carrying DONE_ATTN.
                            Enviar(rede, Done(0x20, 0));
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// One message: the packets up to the one flagged end of message.
        /// </summary>
        private static byte[] Ler(Stream rede, out byte tipo)
        {
            MemoryStream mensagem = new MemoryStream();
            byte[] cabecalho = new byte[8];
            do
            {
                LerTudo(rede, cabecalho);
                tipo = cabecalho[0];
                byte[] dados = new byte[(cabecalho[2] << 8 | cabecalho[3]) - 8];
                LerTudo(rede, dados);
                Escrever(mensagem, dados);
            }
            while ((cabecalho[1] & 0x01) == 0);
            return mensagem.ToArray();
        }

        private static void LerTudo(Stream rede, byte[] dados)
        {
            for (int lidos = 0, n; lidos < dados.Length; lidos += n)
            {
                if ((n = rede.Read(dados, lidos, dados.Length - lidos)) == 0)
                {
                    throw new EndOfStreamException();
                }
            }
        }

        /// <summary>
        /// A tabular response, in packets of 4096 bytes at the most.
        /// </summary>
        private static void Enviar(Stream rede, byte[] dados)
        {
            for (int inicio = 0, pacote = 1; inicio == 0 || inicio < dados.Length; inicio += 4088, pacote++)
            {
                int tamanho = Math.Min(4088, dados.Length - inicio);
                byte[] cabecalho = { 0x04, (byte)(inicio + tamanho >= dados.Length ? 0x01 : 0x00), (byte)((tamanho + 8) >> 8), (byte)(tamanho + 8), 0, 0, (byte)pacote, 0 };
                rede.Write(cabecalho, 0, 8);
                rede.Write(dados, inicio, tamanho);
            }
        }

        private static byte[] PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID and MARS (off).
            byte[][] opcoes = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            MemoryStream resposta = new MemoryStream();
            int deslocamento = opcoes.Length * 5 + 1;
            for (int i = 0; i < opcoes.Length; i++)
            {
                Escrever(resposta, new byte[] { (byte)i, (byte)(deslocamento >> 8), (byte)deslocamento, 0, (byte)opcoes[i].Length });
                deslocamento += opcoes[i].Length;
            }
            resposta.WriteByte(0xFF);
            foreach (byte[] opcao in opcoes)
            {
                Escrever(resposta, opcao);
            }
            return resposta.ToArray();
        }

        private static byte[] Login(byte[] login7)
        {
            string catalogo = Encoding.Unicode.GetString(login7, BitConverter.ToUInt16(login7, 68), BitConverter.ToUInt16(login7, 70) * 2);
            MemoryStream ack = new MemoryStream();
            Escrever(ack, new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
            BVarchar(ack, "Microsoft SQL Server");
            Escrever(ack, new byte[] { 15, 0, 0x07, 0xD0 });
            MemoryStream ambiente = new MemoryStream();
            ambiente.WriteByte(0x01);
            BVarchar(ambiente, catalogo);
            BVarchar(ambiente, "master");
            return Token(0xE3, ambiente.ToArray()).Concat(Token(0xAD, ack.ToArray())).Concat(Done(0, 0)).ToArray();
        }

        private static byte[] Executar(SqliteConnection conexao, string sql)
        {
            MemoryStream resposta = new MemoryStream();
            try
            {
                using (SqliteCommand comando = new SqliteCommand(Tsql.Traduzir(sql), conexao))
                using (SqliteDataReader leitor = comando.ExecuteReader())
                {
                    if (leitor.FieldCount == 0)
                    {
                        return Done(0x10, Math.Max(leitor.RecordsAffected, 0));
                    }
                    // COLMETADATA: every column is nvarchar(max), sent in chunks (PLP).
                    resposta.WriteByte(0x81);
                    Escrever(resposta, BitConverter.GetBytes((ushort)leitor.FieldCount));
                    for (int i = 0; i < leitor.FieldCount; i++)
                    {
                        Escrever(resposta, new byte[] { 0, 0, 0, 0, 0x01, 0x00, 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                        BVarchar(resposta, leitor.GetName(i));
                    }
                    long linhas = 0;
                    for (; leitor.Read(); linhas++)
                    {
                        resposta.WriteByte(0xD1);
                        for (int i = 0; i < leitor.FieldCount; i++)
                        {
                            object valor = leitor.GetValue(i);
                            if (valor is DBNull)
                            {
                                Escrever(resposta, BitConverter.GetBytes(ulong.MaxValue));
                                continue;
                            }
                            // Every value goes out as text, dates as yyyy-MM-dd HH:mm:ss.fff, so a
                            // client's GetInt32 or GetDateTime on a column fails with a cast error
                            // where SQL Server would give the typed value.
                            byte[] texto = Encoding.Unicode.GetBytes(Texto(valor));
                            Escrever(resposta, BitConverter.GetBytes((ulong)texto.Length));
                            if (texto.Length > 0)
                            {
                                Escrever(resposta, BitConverter.GetBytes(texto.Length));
                                Escrever(resposta, texto);
                            }
                            Escrever(resposta, BitConverter.GetBytes(0));
                        }
                    }
                    Escrever(resposta, Done(0x10, linhas));
                }
            }
            catch (SqliteException erro)
            {
                MemoryStream corpo = new MemoryStream();
                Escrever(corpo, BitConverter.GetBytes(50000));
                Escrever(corpo, new byte[] { 1, 16 });
                Escrever(corpo, BitConverter.GetBytes((ushort)erro.Message.Length));
                Escrever(corpo, Encoding.Unicode.GetBytes(erro.Message));
                BVarchar(corpo, "localhost");
                BVarchar(corpo, "");
                Escrever(corpo, BitConverter.GetBytes(1));
                resposta = new MemoryStream();
                Escrever(resposta, Token(0xAA, corpo.ToArray()));
                Escrever(resposta, Done(0x02, 0));
            }
            return resposta.ToArray();
        }

        private static string Texto(object valor)
        {
            if (valor is DateTime data)
            {
                return data.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        private static byte[] Done(ushort estado, long linhas)
        {
            return new byte[] { 0xFD }.Concat(BitConverter.GetBytes(estado)).Concat(new byte[2]).Concat(BitConverter.GetBytes(linhas)).ToArray();
        }

        private static byte[] Token(byte tipo, byte[] corpo)
        {
            return new[] { tipo }.Concat(BitConverter.GetBytes((ushort)corpo.Length)).Concat(corpo).ToArray();
        }

        private static void BVarchar(Stream destino, string texto)
        {
            destino.WriteByte((byte)texto.Length);
            Escrever(destino, Encoding.Unicode.GetBytes(texto));
        }

        private static void Escrever(Stream destino, byte[] dados)
        {
            destino.Write(dados, 0, dados.Length);
        }
    }

    /// <summary>
    /// Rewrites the T-SQL that SQLite lacks, outside string literals.
    /// </summary>
    internal static class Tsql
    {
        internal static string Traduzir(string sql)
        {
            const string Literal = Literais.Padrao;
            RegexOptions opcoes = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            return Literais.Fora(sql, codigo =>
            {
                // (select x as [text()] from ... order by k for xml path(''), type).value('.[1]', 'varchar(max)')
                // concatenates x over the rows.
                codigo = Regex.Replace(codigo, @"\(\s*select\s+(?<valor>(?:(?!\bselect\b|\bfrom\b).)+?)\s+as\s+\[text\(\)\]\s+(?<resto>from\s(?:(?!\bselect\b).)+?)\s+for\s+xml\s+path\s*\(\s*" + Literal + @"\s*\)\s*(?:,\s*type\s*)?\)\s*\.value\s*\(\s*" + Literal + @"\s*,\s*" + Literal + @"\s*\)",
                    "(select group_concat(valor, '') from (select ${valor} as valor ${resto}))", opcoes);
                // The first argument of these is a name: day, weekday, DATETIME, varchar...
                codigo = Regex.Replace(codigo, @"\b(convert|dateadd|datepart)\s*\(\s*(\w+)\s*,", "$1('$2',", opcoes);
                codigo = Regex.Replace(codigo, @"\bcast\s*\((?<valor>(?:[^()]|\((?:[^()]|\([^()]*\))*\))*?)\s+as\s+date\s*\)", "DATA(${valor})", opcoes);
                codigo = Regex.Replace(codigo, @"\bisnull\s*\(", "IFNULL(", opcoes);
                // + next to a string joins strings.
                codigo = Regex.Replace(codigo, @"\+\s*(?=" + Literal + ")|(?<=\u0002)\\s*\\+", " || ");
                // The default collation compares text without regard to case.
                codigo = Regex.Replace(codigo, @"=\s*(" + Literal + ")", "= $1 COLLATE NOCASE");
                return Regex.Replace(codigo, @"\(\s*max\s*\)", "", opcoes);
            });
        }
    }

    [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class GetDate : Relogio
    {
    }

    /// <summary>
    /// As text, the form in which convert(varchar, sysdatetime()) gives it.
    /// </summary>
    [SqliteFunction(Name = "SYSDATETIME", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class SysDateTime : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// CONVERT(type, value[, style]): text in 'dd/MM/yyyy HH:mm:ss' (style 104) to a date, or a
    /// value to text.
    /// </summary>
    [SqliteFunction(Name = "CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal class Converter : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0].ToString().StartsWith("date", StringComparison.OrdinalIgnoreCase))
            {
                // The style argument is never read and only these two day-first layouts parse;
                // date text in any other form fails, where SQL Server reads many styles.
                return args[1] is string texto ? Datas.Juliano(DateTime.ParseExact(texto, new[] { "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None)) : args[1];
            }
            return Convert.ToString(args[1], CultureInfo.InvariantCulture);
        }
    }

    [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateAdd : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            // Only day, hour and minute exist here; month, year or second fail on the dictionary
            // lookup, where SQL Server accepts them. The amount becomes days added to the Julian
            // day: DATEADD(hour, 6, d) adds 6 / 24 = 0.25.
            double dias = Convert.ToDouble(args[1], CultureInfo.InvariantCulture) / new Dictionary<string, double> { { "day", 1 }, { "hour", 24 }, { "minute", 1440 } }[args[0].ToString().ToLowerInvariant()];
            return Datas.Juliano(Datas.Data(args[2])) + dias;
        }
    }

    /// <summary>
    /// DATEPART(weekday | month | year | day, date); weekday 1 is Sunday.
    /// </summary>
    [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class DatePart : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime data = Datas.Data(args[1]);
            switch (args[0].ToString().ToLowerInvariant())
            {
                case "weekday":
                    return (int)data.DayOfWeek + 1;
                case "month":
                    return data.Month;
                case "year":
                    return data.Year;
                // Any other part, such as hour or minute, returns the day of the month instead,
                // where SQL Server returns that part.
                default:
                    return data.Day;
            }
        }
    }

    /// <summary>
    /// cast(date As Date): the day, without its time.
    /// </summary>
    [SqliteFunction(Name = "DATA", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class Data : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Datas.Juliano(Datas.Data(args[0]).Date);
        }
    }
}
