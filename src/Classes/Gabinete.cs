namespace web_scr_02.Classes
{
    public class Gabinete
    {
        public int id { get; set; }
        public string nome { get; set; }
        public string pasta { get; set; }
        public string ftp { get; set; }
        public Gabinete(int id, string nome, string pasta, string ftp)
        {
            this.id = id;
            this.nome = nome;
            this.pasta = pasta;
            this.ftp = ftp;
        }
        public Gabinete(string nome, string pasta, string ftp)
        {
            this.nome = nome;
            this.pasta = pasta;
            this.ftp = ftp;
        }
        public Gabinete() { }
    }
}
