// Stand-in for DevExpress's dashboard viewer (a renderer, not rebuilt). It reads the stored
// dashboard XML, lets the program set its parameters through CustomParameters, and exports a
// plain one-page PDF showing the title, the item and each parameter as 'name = value'.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.Data
{
    public interface IParameter
    {
        string Name { get; }
        object Value { get; set; }
    }
}

namespace DevExpress.DashboardCommon
{
    public enum DashboardExportPageLayout
    {
        Portrait,
        Landscape
    }

    public class DashboardPdfExportOptions
    {
        public DashboardExportPageLayout PageLayout { get; set; }
        public PaperKind PaperKind { get; set; }
    }

    public class DashboardTitle
    {
        public string Text { get; set; }
    }

    public class DashboardItem
    {
        public string ComponentName { get; set; }
        public string Name { get; set; }
    }

    public class DashboardParameter : DevExpress.Data.IParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// A dashboard as stored: &lt;Dashboard&gt;&lt;Title Text=".."/&gt;&lt;Parameters&gt;&lt;Parameter
    /// Name=".." Value=".."/&gt;&lt;/Parameters&gt;&lt;Items&gt;(any element with ComponentName and
    /// Name)&lt;/Items&gt;&lt;/Dashboard&gt;.
    /// </summary>
    public class Dashboard
    {
        public DashboardTitle Title { get; } = new DashboardTitle();
        public List<DashboardItem> Items { get; } = new List<DashboardItem>();
        public List<DashboardParameter> Parameters { get; } = new List<DashboardParameter>();

        internal static Dashboard Ler(Stream stream)
        {
            XElement raiz = XDocument.Load(stream).Root;
            Dashboard dashboard = new Dashboard();
            dashboard.Title.Text = (string)raiz.Element("Title")?.Attribute("Text") ?? "";
            foreach (XElement parametro in raiz.Element("Parameters")?.Elements("Parameter") ?? Enumerable.Empty<XElement>())
            {
                // Values are kept as the strings in the Value attribute, or null where it is
                // missing, whereas DevExpress gives each parameter a value of its declared type.
                dashboard.Parameters.Add(new DashboardParameter { Name = (string)parametro.Attribute("Name"), Value = (string)parametro.Attribute("Value") });
            }
            foreach (XElement item in raiz.Element("Items")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                dashboard.Items.Add(new DashboardItem { ComponentName = (string)item.Attribute("ComponentName"), Name = (string)item.Attribute("Name") ?? item.Name.LocalName });
            }
            return dashboard;
        }
    }

    public class CustomParametersEventArgs : EventArgs
    {
        public List<DevExpress.Data.IParameter> Parameters { get; internal set; }
    }

    public delegate void CustomParametersEventHandler(object sender, CustomParametersEventArgs e);
}

namespace DevExpress.DashboardWin
{
    using DevExpress.DashboardCommon;

    public class DashboardViewer : UserControl, ISupportInitialize
    {
        public event CustomParametersEventHandler CustomParameters;

        public Dashboard Dashboard { get; private set; }
        /// <summary>
        /// Stored and never read, so no wait form ever shows; in DevExpress, true makes the viewer
        /// show a wait form while a dashboard loads.
        /// </summary>
        public bool EnableWaitForm { get; set; }
        public DashboardPdfExportOptions PdfExportOptions { get; } = new DashboardPdfExportOptions();
        public DashboardPdfExportOptions PrintPreviewOptions { get; } = new DashboardPdfExportOptions();

        public DashboardViewer(IContainer container)
        {
            container.Add(this);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Loads the dashboard and asks the handler of CustomParameters for its parameter values.
        /// </summary>
        public void LoadDashboard(Stream stream)
        {
            Dashboard = Dashboard.Ler(stream);
            CustomParameters?.Invoke(this, new CustomParametersEventArgs { Parameters = Dashboard.Parameters.Cast<DevExpress.Data.IParameter>().ToList() });
        }

        public void ExportToPdf(string filePath, DashboardPdfExportOptions options)
        {
            EscreverPdf(filePath, options, Dashboard.Items);
        }

        public void ExportDashboardItemToPdf(string itemComponentName, string filePath, DashboardPdfExportOptions options)
        {
            EscreverPdf(filePath, options, Dashboard.Items.Where(i => i.ComponentName == itemComponentName));
        }

        private void EscreverPdf(string caminho, DashboardPdfExportOptions opcoes, IEnumerable<DashboardItem> itens)
        {
            List<string> linhas = new List<string> { Dashboard.Title.Text };
            linhas.AddRange(itens.Select(i => i.ComponentName + ": " + i.Name));
            linhas.AddRange(Dashboard.Parameters.Select(p => p.Name + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            // Letter gives 612 by 792 points and every other PaperKind falls back to A4's 595 by
            // 842, where DevExpress lays the export out on the paper kind chosen.
            int largura = opcoes.PaperKind == PaperKind.Letter ? 612 : 595;
            int altura = opcoes.PaperKind == PaperKind.Letter ? 792 : 842;
            if (opcoes.PageLayout == DashboardExportPageLayout.Landscape)
            {
                int troca = largura;
                largura = altura;
                altura = troca;
            }
            StringBuilder texto = new StringBuilder("BT /F1 12 Tf 14 TL 50 " + (altura - 60) + " Td\n");
            foreach (string linha in linhas)
            {
                texto.Append("(" + linha.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n");
            }
            texto.Append("ET");
            Encoding latin1 = Encoding.GetEncoding(1252);
            string[] objetos =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + largura + " " + altura + "] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + latin1.GetByteCount(texto.ToString()) + " >>\nstream\n" + texto + "\nendstream"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> posicoes = new List<int>();
            for (int i = 0; i < objetos.Length; i++)
            {
                posicoes.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objetos[i] + "\nendobj\n");
            }
            int xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 " + (objetos.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int posicao in posicoes)
            {
                pdf.Append(posicao.ToString("D10") + " 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size " + (objetos.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllBytes(caminho, latin1.GetBytes(pdf.ToString()));
        }
    }
}
