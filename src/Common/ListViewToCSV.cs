using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace web_scr_02.Common
{
    /// <summary>
    /// Writes the column headers as the first line and each item as a line to path. Amounts carry
    /// the culture's decimal comma, so fields are separated by ';'. A field holding ';', '"' or a
    /// line break is quoted. Hidden (zero-width) columns are written only when includeHidden is set.
    /// </summary>
    public class ListViewToCSV
    {
        public ListViewToCSV(ListView listView, string path, bool includeHidden)
        {
            var colunas = listView.Columns.Cast<ColumnHeader>().Where(c => includeHidden || c.Width > 0).Select(c => c.Index).ToList();
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.WriteLine(string.Join(";", colunas.Select(i => Campo(listView.Columns[i].Text))));
                foreach (ListViewItem item in listView.Items)
                {
                    sw.WriteLine(string.Join(";", colunas.Select(i => Campo(i < item.SubItems.Count ? item.SubItems[i].Text : ""))));
                }
            }
        }

        private static string Campo(string s)
        {
            if (s.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0)
                return s;
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
