namespace web_scr_02.Classes
{
    /// <summary>
    /// One row of the portal's invoice list, and then one line of an invoice read from its detail
    /// page. Amounts are already formatted text.
    /// </summary>
    public class Fatura
    {
        public string idDocumento { get; set; }
        public string FornecedorNIF { get; set; }
        public string FornecedorNome { get; set; }
        public string Tipo { get; set; }
        public string Estado { get; set; }
        public string NFatura { get; set; }
        public string DataEmissao { get; set; }
        public string ValorTotal { get; set; }
        public string TaxaIVA { get; set; }
        public string ValorIVA { get; set; }

        public string Url
        {
            get
            {
                return "https://faturas.portaldasfinancas.gov.pt/detalheDocumentoAdquirente.action?idDocumento=" + idDocumento;
            }
        }

        public Fatura(string idDocumento, string dataEmissaoDocumento, string nomeEmitente)
        {
            this.idDocumento = idDocumento;
            DataEmissao = dataEmissaoDocumento;
            FornecedorNome = nomeEmitente;
        }
        public Fatura() { }

        public Fatura ShallowCopy()
        {
            return (Fatura)MemberwiseClone();
        }

        public override string ToString()
        {
            return idDocumento + " " + DataEmissao + " " + FornecedorNome;
        }
    }
}
