/*
 * Runs aiosmtpd as a child process on a free local port, with its Mailbox handler writing each
 * received message as a file into a fresh temporary maildir, which Mensagens parses with MimeKit
 * and Dispose deletes once the process has exited.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MimeKit;

namespace EnviarEmail.Tests
{
    /// <summary>
    /// A real SMTP server on this machine, Debian's aiosmtpd, keeping what it receives in a
    /// maildir.
    /// </summary>
    public class Correio : IDisposable
    {
        public readonly int Porta = Servidores.PortaLivre();
        private readonly string caixa = Path.Combine(Path.GetTempPath(), "caixa-" + Guid.NewGuid().ToString("N"));
        private readonly Process servidor;

        public Correio()
        {
            servidor = Servidores.Iniciar("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Porta + " -c aiosmtpd.handlers.Mailbox " + caixa, Porta);
        }

        public MimeMessage[] Mensagens()
        {
            // Delivered messages stay in the maildir's new subfolder, since nothing here moves
            // them on.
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
