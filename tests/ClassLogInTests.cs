/*
 * Starts the Python server script on port 14330 once per test class, seeds the kehu and
 * versionBRALALOR tables with three rows, then checks ClassLogIn's login, email, update and
 * version calls against them. ClassLogIn's connection string and result fields are static and
 * shared by all tests, so the version test puts the connection string back.
 */
using System.Data.SqlClient;
using System.Diagnostics;
using Xunit;

namespace BRALALOR
{
    public class ClassLogInTests
    {
        const string Server = "Server=localhost,14330;Database=PFSP";
        ClassLogIn login = new ClassLogIn();

        static ClassLogInTests()
        {
            System.IO.File.Delete("PFSP.db");
            Process proc = Process.Start(new ProcessStartInfo("python3", "../../../../stubs/sqlserver.py 14330") { RedirectStandardOutput = true });
            System.AppDomain.CurrentDomain.ProcessExit += delegate { proc.Kill(); };
            // Blocks until the script writes its first line of output, before any connection is
            // opened.
            proc.StandardOutput.ReadLine();
            ClassLogIn.connetionStringPFSP = Server;
            SqlConnection conn = new SqlConnection(Server);
            conn.Open();
            for (long id = 1; id <= 3; id++)
            {
                // One command holds every parameter, so the versionBRALALOR insert below reuses
                // @id and @version; values are column name plus id, e.g. id 2 gives mima2 and
                // version2.
                SqlCommand cmd = new SqlCommand("INSERT INTO kehu VALUES (@id, @name, @mima, @email, @log)", conn);
                cmd.Parameters.AddWithValue("@id", id);
                foreach (string column in new string[] { "name", "mima", "email", "log", "version" })
                {
                    cmd.Parameters.AddWithValue("@" + column, column + id);
                }
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO versionBRALALOR VALUES (@id, @version)";
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }

        [Fact]
        public void CheckID()
        {
            Assert.True(login.checkID(1, "mima1"));
            Assert.Equal("name1", ClassLogIn.kehuname);
            Assert.Equal("log1", ClassLogIn.logUseEmail);
            Assert.False(login.checkID(1, "mima2"));
        }

        [Fact]
        public void IfemailRight()
        {
            Assert.True(login.ifemailRight("email2", "2"));
            Assert.Equal("mima2", login.CodSendEmail);
            Assert.False(login.ifemailRight("email1", "2"));
        }

        [Fact]
        public void UpdateKehu()
        {
            login.UpdateKehu("mail", "pw", "3");
            Assert.True(login.checkID(3, "pw"));
            Assert.True(login.ifemailRight("mail", "3"));
        }

        [Fact]
        public void VersionBRALALOR()
        {
            Assert.Equal("version1", login.versionBRALALOR());
            // No server is started on 14331, so with a one-second timeout the call is expected to
            // fail and return an empty string.
            ClassLogIn.connetionStringPFSP = "Server=localhost,14331;Connect Timeout=1";
            Assert.Equal("", login.versionBRALALOR());
            ClassLogIn.connetionStringPFSP = Server;
        }
    }
}
