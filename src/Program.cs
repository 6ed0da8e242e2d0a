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
                // Form1 does the whole batch in its constructor and closes itself there, so Run
                // is handed a disposed form and throws ObjectDisposedException. The cleanup in the
                // catch is therefore the one that runs at the end of a normal batch too.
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
                // exits quietly. A file that can't be deleted, such as one still open, is skipped
                // and the rest are still removed.
                try
                {
                    System.IO.DirectoryInfo TodosArquivos = new System.IO.DirectoryInfo(@"./");

                    foreach (System.IO.FileInfo ArquivoAtual in TodosArquivos.GetFiles())
                    {
                        if (ArquivoAtual.Extension.ToUpper() == ".PDF")
                            try { ArquivoAtual.Delete(); } catch (Exception) { }
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
