/*
 * Holds one client record: the nif, nome, password and owner values that Databasehelper writes to
 * and reads from the Cliente table.
 */
namespace web_scr_02.Classes
{
    public class Cliente
    {
        public string nif { get; set; }
        public string nome { get; set; }
        public string password { get; set; }
        public int owner { get; set; }
        public Cliente(string nif, string nome, string password, int owner)
        {
            this.nif = nif;
            this.nome = nome;
            this.password = password;
            this.owner = owner;
        }
        public Cliente() { }
    }
}
