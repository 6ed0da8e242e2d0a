using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MimeKit;

namespace EnviarEmail.Tests
{
    /// <summary>
    /// A real SMTP server on this machine, Debian's aiosmtpd, keeping what it receives in a
    /// maildir.
    /// </summary>
    public class Correio : IDisposable
    {
        public readonly int Porta;
        private readonly string caixa = Path.Combine(Path.GetTempPath(), "caixa-" + Guid.NewGuid().ToString("N"));
        private readonly Process servidor;

        public Correio()
        {
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            Porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            servidor = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Porta + " -c aiosmtpd.handlers.Mailbox " + caixa) { UseShellExecute = false });
            for (int tentativa = 0; ; tentativa++)
            {
                try
                {
                    new TcpClient("127.0.0.1", Porta).Close();
                    return;
                }
                catch (SocketException) when (tentativa < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public MimeMessage[] Mensagens()
        {
            return Directory.GetFiles(Path.Combine(caixa, "new")).Select(m => MimeMessage.Load(m)).ToArray();
        }

        public void Dispose()
        {
            servidor.Kill();
            servidor.WaitForExit();
            Directory.Delete(caixa, true);
        }
    }
}
