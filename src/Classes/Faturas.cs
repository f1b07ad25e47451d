using System.Collections.Generic;
using System.Windows.Forms;

namespace web_scr_02.Classes
{
    public class Faturas
    {
        private readonly List<Fatura> lista = new List<Fatura>();

        public void Add(Fatura f)
        {
            lista.Add(f);
        }

        /// <summary>
        /// A column per field and an item per row, in the order the rows were added.
        /// </summary>
        public ListView ToListView()
        {
            ListView lv = new ListView();
            lv.View = View.Details;
            foreach (string coluna in new[] { "NIF Emitente", "Emitente", "Tipo", "Estado", "Nº Fatura", "Data Emissão", "Valor Total", "Taxa IVA", "Valor IVA" })
            {
                lv.Columns.Add(coluna, 100);
            }
            foreach (Fatura f in lista)
            {
                lv.Items.Add(new ListViewItem(new[] { f.FornecedorNIF, f.FornecedorNome, f.Tipo, f.Estado, f.NFatura, f.DataEmissao, f.ValorTotal, f.TaxaIVA, f.ValorIVA }));
            }
            return lv;
        }
    }
}
