/*
 * Wraps two SQLite files: resources.sqlite holds the Cliente and Gabinete tables, and settings.ini
 * holds a password-protected settings table of option/value rows. Every method opens its own
 * connection in a using block, runs its commands and closes it, so calls share no connection or
 * state. Create_Database and Create_Settings build the schema and must run before the insert,
 * edit, list, remove and settings methods, which assume those tables exist. Records travel as
 * Cliente and Gabinete objects, and settings travel as plain strings keyed by option name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;

namespace web_scr_02.Classes
{
    public class Databasehelper
    {
        /// <summary>
        /// Adds one client row. A duplicate nif breaks the unique constraint from Create_Database;
        /// that case shows a message box and returns normally, while any other SQLite error reaches
        /// the caller.
        /// </summary>
        public void Insert(Cliente newclient)
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("INSERT INTO Cliente (nif, nome, password, owner) VALUES (@nif, @nome, @password, @owner)", m_dbConnection);
                sql.Parameters.AddWithValue("@nif", newclient.nif);
                sql.Parameters.AddWithValue("@nome", newclient.nome);
                sql.Parameters.AddWithValue("@password", newclient.password);
                // owner is bound as text, and SQLite's type affinity on the int column stores
                // numeric text as an integer.
                sql.Parameters.AddWithValue("@owner", newclient.owner.ToString());

                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (SQLiteException ex) when (ex.ResultCode == SQLiteErrorCode.Constraint)
                {
                    MessageBox.Show("Já existe um cliente com o mesmo NIF.");
                }
                m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Creates the settings file, its table and five option rows, each holding 'false' or an
        /// empty value. A second run fails at create table because the table already exists.
        /// </summary>
        public void Create_Settings()
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=settings.ini;Version=3;"))
            {
                // SetPassword comes before Open so the file is opened with that password.
                // Save_Settings and get_setting pass the same password in their connection strings
                // and cannot open the file without it.
                m_dbConnection.SetPassword("SETTINGS_DB_PASSWORD");
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("create table settings (option varchar(20), value varchar(200))", m_dbConnection);
                sql.ExecuteNonQuery();

                sql = new SQLiteCommand("insert into settings (option, value) values ('useftps_srv', 'false')", m_dbConnection);
                sql.ExecuteNonQuery();
                sql = new SQLiteCommand("insert into settings (option, value) values ('username_srv', '')", m_dbConnection);
                sql.ExecuteNonQuery();
                sql = new SQLiteCommand("insert into settings (option, value) values ('password_srv', '')", m_dbConnection);
                sql.ExecuteNonQuery();
                sql = new SQLiteCommand("insert into settings (option, value) values ('ftpadd_srv', '')", m_dbConnection);
                sql.ExecuteNonQuery();
                sql = new SQLiteCommand("insert into settings (option, value) values ('hostpath_srv', '')", m_dbConnection);
                sql.ExecuteNonQuery();
                m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Creates both tables. nif is unique, which the constraint catch in Insert(Cliente) relies
        /// on. Gabinete.id autoincrements, so Insert(Gabinete) leaves it out and the database
        /// assigns it. Like Create_Settings, this fails if the tables already exist.
        /// </summary>
        public void Create_Database()
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("create table Cliente (nif varchar(16) unique, nome varchar(200), password varchar(60), owner int)", m_dbConnection);
                sql.ExecuteNonQuery();
                sql = new SQLiteCommand("create table Gabinete (id integer primary key autoincrement, nome varchar(200), pasta varchar(260), ftp varchar(260))", m_dbConnection);
                sql.ExecuteNonQuery();
                m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Writes the five values one UPDATE at a time, in a fixed order. An UPDATE that matches no
        /// row changes nothing and raises no error, so the rows from Create_Settings must already
        /// exist. A failure stops at that option and leaves the earlier options written. It reaches
        /// the caller as a plain Exception carrying only the message.
        /// </summary>
        public void Save_Settings(string useftps_srv, string username_srv, string password_srv, string ftpaddress_srv, string hostpath_srv)
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=settings.ini;Version=3;Password=SETTINGS_DB_PASSWORD;"))
            {
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("UPDATE settings SET value=@value WHERE option = 'useftps_srv'", m_dbConnection);
                sql.Parameters.AddWithValue("@value", useftps_srv);

                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                sql = new SQLiteCommand("UPDATE settings SET value=@value WHERE option = 'username_srv'", m_dbConnection);
                sql.Parameters.AddWithValue("@value", username_srv);

                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                sql = new SQLiteCommand("UPDATE settings SET value=@value WHERE option = 'password_srv'", m_dbConnection);
                sql.Parameters.AddWithValue("@value", password_srv);

                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                sql = new SQLiteCommand("UPDATE settings SET value=@value WHERE option = 'ftpadd_srv'", m_dbConnection);
                sql.Parameters.AddWithValue("@value", ftpaddress_srv);

                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                sql = new SQLiteCommand("UPDATE settings SET value=@value WHERE option = 'hostpath_srv'", m_dbConnection);
                sql.Parameters.AddWithValue("@value", hostpath_srv);

                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Returns the value of the row whose option equals s. If several rows match, the last one
        /// read wins. If none match, the empty string set up front is returned, and a NULL value
        /// also becomes "" through ToString.
        /// </summary>
        public string get_setting(string s)
        {
            string buffer = "";
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=settings.ini;Version=3;Password=SETTINGS_DB_PASSWORD;"))
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM settings Where option= @option", m_dbConnection))
                {
                    cmd.Parameters.AddWithValue("@option", s);
                    m_dbConnection.Open();
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        buffer = reader["value"].ToString();
                    }
                    m_dbConnection.Close();
                }
            }
            return buffer;
        }
        /// <summary>
        /// Inserts a Gabinete without its id. Any failure is rethrown as a plain Exception carrying
        /// only the message.
        /// </summary>
        public void Insert(Gabinete newgab)
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("INSERT INTO Gabinete (nome, pasta, ftp) VALUES (@nome, @pasta, @ftp)", m_dbConnection);
                sql.Parameters.AddWithValue("@nome", newgab.nome);
                sql.Parameters.AddWithValue("@pasta", newgab.pasta);
                sql.Parameters.AddWithValue("@ftp", newgab.ftp);
                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Reads every client row into a new list; an empty table gives an empty list.
        /// </summary>
        public List<Cliente> GetClientsList()
        {
            List<Cliente> c = new List<Cliente>();
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM Cliente", m_dbConnection))
                {
                    m_dbConnection.Open();
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        string nif = reader["nif"].ToString();
                        // These direct string casts throw on a NULL nome or password, while nif
                        // goes through ToString and turns NULL into "".
                        string nome = (string)reader["nome"];
                        string password = (string)reader["password"];
                        // owner is parsed from its text form, so a NULL owner (text "") makes
                        // int.Parse throw.
                        int owner = int.Parse(reader["owner"].ToString());
                        c.Add(new Cliente(nif, nome, password,owner));
                    }
                    m_dbConnection.Close();
                }
            }
            return c;
        }

        /// <summary>
        /// Updates the row with g.id. An id with no row changes nothing and raises no error.
        /// </summary>
        public void Edit(Gabinete g)
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("UPDATE Gabinete SET nome=@nome, pasta=@pasta, ftp=@ftp WHERE id =@id", m_dbConnection);
                sql.Parameters.AddWithValue("@nome", g.nome);
                sql.Parameters.AddWithValue("@pasta", g.pasta);
                sql.Parameters.AddWithValue("@ftp", g.ftp);
                sql.Parameters.AddWithValue("@id", g.id.ToString());
                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                m_dbConnection.Close();
            }
        }
        public void Edit(Cliente c)
        {

            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                m_dbConnection.Open();
                SQLiteCommand sql = new SQLiteCommand("UPDATE Cliente SET nif=@nif, nome=@nome, password=@password, owner=@owner WHERE nif =@nif", m_dbConnection);
                sql.Parameters.AddWithValue("@nif", c.nif);
                sql.Parameters.AddWithValue("@nome", c.nome);
                sql.Parameters.AddWithValue("@password", c.password);
                sql.Parameters.AddWithValue("@owner", c.owner.ToString());
                try
                {
                    sql.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);


                }
                m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Builds one Gabinete per row. A NULL in nome, pasta or ftp makes the string casts throw.
        /// </summary>
        public List<Gabinete> GetGabineteList()
        {
            List<Gabinete> gabinetes = new List<Gabinete>();
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM Gabinete", m_dbConnection))
                {
                    m_dbConnection.Open();
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        int id = int.Parse(reader["id"].ToString());
                        string nome = (string)reader["nome"];
                        string pasta = (string)reader["pasta"];
                        string ftp = (string)reader["ftp"];
                        gabinetes.Add(new Gabinete(id, nome, pasta, ftp));

                    }
                    m_dbConnection.Close();
                }
            }
            return gabinetes;

        }
        /// <summary>
        /// Deletes by id, and a missing id deletes nothing without error. The command is built
        /// before Open; it only needs the connection to be open when it executes.
        /// </summary>
        internal void remove(Gabinete gabinete)
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                SQLiteCommand cmd = new SQLiteCommand("DELETE FROM Gabinete WHERE id=@id", m_dbConnection);
                cmd.Parameters.AddWithValue("@id", gabinete.id.ToString());
                m_dbConnection.Open();
                cmd.ExecuteNonQuery();
                m_dbConnection.Close();
                }
        }
        /// <summary>
        /// Deletes by nif, with the same behaviour for a missing key.
        /// </summary>
        internal void remove (Cliente cliente)
        {
            using (SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=resources.sqlite;Version=3;"))
            {
                SQLiteCommand cmd = new SQLiteCommand("DELETE FROM Cliente WHERE nif=@nif", m_dbConnection);
                cmd.Parameters.AddWithValue("@nif", cliente.nif);
                m_dbConnection.Open();
                cmd.ExecuteNonQuery();
                m_dbConnection.Close();
            }
        }
    }
}
