// Stand-in for DevExpress's spreadsheet document and Excel data source. Both read the file
// through the ExcelDataReader package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace DevExpress.Spreadsheet
{
    public class Workbook
    {
        // Opening the file as a spreadsheet fails where it is missing or of another kind.
        public void LoadDocument(string fileName)
        {
            using (FileStream arquivo = File.OpenRead(fileName))
            using (ExcelReaderFactory.CreateReader(arquivo))
            {
            }
        }
    }
}

namespace DevExpress.DataAccess.Excel
{
    public class ExcelWorksheetSettings
    {
        public string WorksheetName { get; set; }

        public ExcelWorksheetSettings(string worksheetName)
        {
            WorksheetName = worksheetName;
        }
    }

    public class ExcelSourceOptions
    {
        public ExcelWorksheetSettings ImportSettings { get; set; }
        public bool SkipEmptyRows { get; set; } = true;
        public bool UseFirstRowAsHeader { get; set; } = true;

        public ExcelSourceOptions(ExcelWorksheetSettings importSettings)
        {
            ImportSettings = importSettings;
        }
    }

    /// <summary>
    /// Reads one worksheet into a read-only list. Each column is double where all its cells hold
    /// numbers, else string.
    /// </summary>
    public class ExcelDataSource : IListSource
    {
        private DataTable dados = new DataTable();

        public string FileName { get; set; }
        public ExcelSourceOptions SourceOptions { get; set; }

        public bool ContainsListCollection => false;

        public void Fill()
        {
            List<object[]> linhas = new List<object[]>();
            using (FileStream arquivo = File.OpenRead(FileName))
            using (IExcelDataReader leitor = ExcelReaderFactory.CreateReader(arquivo))
            {
                while (leitor.Name != SourceOptions.ImportSettings.WorksheetName)
                {
                    if (!leitor.NextResult())
                    {
                        throw new ArgumentException("Worksheet not found: " + SourceOptions.ImportSettings.WorksheetName);
                    }
                }
                while (leitor.Read())
                {
                    object[] linha = Enumerable.Range(0, leitor.FieldCount).Select(leitor.GetValue).ToArray();
                    if (!SourceOptions.SkipEmptyRows || linha.Any(c => c != null))
                    {
                        linhas.Add(linha);
                    }
                }
            }
            int colunas = linhas.Count == 0 ? 0 : linhas.Max(l => l.Length);
            object[] cabecalho = SourceOptions.UseFirstRowAsHeader && linhas.Count > 0 ? linhas[0] : new object[colunas];
            List<object[]> corpo = linhas.Skip(SourceOptions.UseFirstRowAsHeader ? 1 : 0).ToList();
            DataTable tabela = new DataTable();
            for (int c = 0; c < colunas; c++)
            {
                bool numero = corpo.All(l => c >= l.Length || l[c] == null || l[c] is double);
                string nome = c < cabecalho.Length && cabecalho[c] != null ? cabecalho[c].ToString() : "Column" + (c + 1);
                // Only double and string columns are made here: cells that ExcelDataReader gives
                // as DateTime or bool turn the column into text through Convert.ToString under the
                // current culture, where DevExpress's Excel source gives such columns their own
                // type.
                tabela.Columns.Add(nome, numero ? typeof(double) : typeof(string));
            }
            foreach (object[] linha in corpo)
            {
                tabela.Rows.Add(Enumerable.Range(0, colunas).Select(c => c >= linha.Length || linha[c] == null ? DBNull.Value : tabela.Columns[c].DataType == typeof(double) ? linha[c] : Convert.ToString(linha[c])).ToArray());
            }
            dados = tabela;
        }

        public IList GetList()
        {
            return new DataView(dados) { AllowNew = false, AllowEdit = false, AllowDelete = false };
        }
    }
}
