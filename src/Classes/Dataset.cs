/*
 * Groups a list of Cliente objects with a string value.
 */
using System.Collections.Generic;

namespace web_scr_02.Classes
{
    public class Dataset
    {
        public List<Cliente> lista_C { get; set; }
        public string data_i { get; set; }
        public Dataset()
        {

        }
    }
}
