using System;
using System.Windows.Forms;
using DevExpress.UserSkins;
using DevExpress.Skins;


namespace EnviarEmail {
    static class Program {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            DevExpress.UserSkins.BonusSkins.Register();

            try
            {
                // Run blocks until Form1 closes, so the cleanup below happens only after the
                // window is gone; an exception from the form skips it and lands in the catch.
                Application.Run(new Form1());

                System.IO.DirectoryInfo TodosArquivos = new System.IO.DirectoryInfo(@"./");

                foreach (System.IO.FileInfo ArquivoAtual in TodosArquivos.GetFiles())
                {
                    // ToUpper makes the match case-insensitive, so ".pdf" and ".Pdf" are deleted
                    // too; only files directly in the working folder are checked, not subfolders.
                    if (ArquivoAtual.Extension.ToUpper() == ".PDF")
                        ArquivoAtual.Delete();
                }
            }
            catch (Exception)
            {
                // Same cleanup after a failure; any error here is swallowed so the process still
                // exits quietly.
                try
                {
                    System.IO.DirectoryInfo TodosArquivos = new System.IO.DirectoryInfo(@"./");

                    foreach (System.IO.FileInfo ArquivoAtual in TodosArquivos.GetFiles())
                    {
                        if (ArquivoAtual.Extension.ToUpper() == ".PDF")
                            ArquivoAtual.Delete();
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
