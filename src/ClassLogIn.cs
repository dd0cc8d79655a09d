/*
 * Checks logins, updates a kehu account, confirms an email belongs to an account and reads a
 * version string, all against the PFSP database. Each method opens its own connection, runs one
 * parameterized command and closes it, so no connection state is shared between calls. checkID
 * fills the static fields kehuname and logUseEmail, which every instance sees, while ifemailRight
 * fills the per-instance CodSendEmail, so those values are only meaningful after the matching call
 * returned true.
 */
using System.Linq;
using System.Data.SqlClient;

namespace BRALALOR
{
    public class ClassLogIn
    {
        /// <summary>
        /// Set only by checkID, from the name column of the matched kehu row.
        /// </summary>
        public static string kehuname;
        public static string logUseEmail;//用户email地址，此处为邮箱验证理由
        //规定建立阿里云数据库连接字符串 线上版本正式版
        public static string connetionStringPFSP = "Data Source =db.example,15900; Initial Catalog=PFSP;User ID=<user>;Password=<password>";   //建立客户名称的数据字符串
        public static string connetionStringPFS = "Data Source =db.example,15900; Initial Catalog=PFS;User ID=<user>;Password=<password>";    //通用工厂项目生成的数据库
        public static string connetionStringPFS1 = "Data Source =db.example,15900; Initial Catalog=PFS1;User ID=<user>;Password=<password>";   //通用工厂项目模块的数据库
     

        /// <summary>
        /// Returns true when at least one kehu row matches both id and mima; if several match, the
        /// static fields keep the last row read, and on no match they keep whatever an earlier call
        /// left.
        /// </summary>
        public bool checkID(long id,string mima)
        {
            int rows = 0;
            using SqlConnection conn = new SqlConnection(connetionStringPFSP);
            conn.Open();
            SqlCommand cmd = new SqlCommand("SELECT  name,logUseEmail  from dbo.kehu where  id=@id and mima=@mima  ", conn);
            cmd.Parameters.AddWithValue("@id", id);
            // A null mima is sent as an empty string rather than DBNull, so it only matches rows
            // whose mima is empty.
            cmd.Parameters.AddWithValue("@mima", mima ?? "");
            using (System.Data.IDataReader dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    kehuname = dr[0].ToString();
                    logUseEmail = dr[1].ToString();
                    rows++;
                }
            }
            conn.Close();
            if (rows > 0) { return true;}
            return false;
        }
        //更新邮箱采用的代码
        public void UpdateKehu(string email,string mima,string id)
        {
            using SqlConnection con = new SqlConnection(connetionStringPFSP);
            con.Open();
            // Overwrites both mima and email in one statement; nulls become empty strings, and no
            // affected-row count is checked.
            SqlCommand cmd = new SqlCommand("Update kehu set mima=@mima , email=@email  where  id=@id   ", con);
            cmd.Parameters.AddWithValue("@mima", mima ?? "");
            cmd.Parameters.AddWithValue("@email", email ?? "");
            cmd.Parameters.AddWithValue("@id", id ?? "");
            cmd.ExecuteNonQuery();
            con.Close();
        }
        //判断邮箱和账号是否一致
        public string CodSendEmail;
        /// <summary>
        /// True when a kehu row has this id and email; CodSendEmail then holds that row's mima,
        /// otherwise it is left unchanged.
        /// </summary>
        public bool ifemailRight(string email,string id)
        {
            int rows = 0;
            using SqlConnection conn = new SqlConnection(connetionStringPFSP);
            conn.Open();
            SqlCommand cmd = new SqlCommand("SELECT  mima from dbo.kehu where  id=@id and email=@email  ", conn);
            cmd.Parameters.AddWithValue("@id", id ?? "");
            cmd.Parameters.AddWithValue("@email", email ?? "");
            using (System.Data.IDataReader dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    CodSendEmail = dr[0].ToString();
                    rows++;
                }
            }
            conn.Close();
            if (rows > 0) { return true; }
            return false;
        }
        //显示PFSX版本
        public string versionBRALALOR()
        {
            string version = "";
            // Any failure, such as a refused connection, and a missing id=1 row both yield an
            // empty string.
            try
            {
                using SqlConnection conn = new SqlConnection(connetionStringPFSP);
                conn.Open();
                SqlCommand cmd = new SqlCommand("SELECT  version  from dbo.versionBRALALOR where  id=1 ", conn);
                using (System.Data.IDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        version = dr[0].ToString();
                    }
                }
                conn.Close();
                return version;
            }catch
            {
                return version;
            }
        }
    }
}
