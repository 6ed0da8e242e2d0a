using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EnviarEmail.Tests
{
    /// <summary>
    /// Servers that the runs talk to, each on a free port of this machine.
    /// </summary>
    public static class Servidores
    {
        public static int PortaLivre()
        {
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            return porta;
        }

        /// <summary>
        /// Starts the server and waits until it takes connections on its port.
        /// </summary>
        public static Process Iniciar(string programa, string argumentos, int porta)
        {
            Process servidor = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false });
            for (int tentativa = 0; ; tentativa++)
            {
                try
                {
                    new TcpClient("127.0.0.1", porta).Close();
                    return servidor;
                }
                catch (SocketException) when (tentativa < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
