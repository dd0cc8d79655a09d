/*
 * Command-line demo: args[0] names the server hosting PFSP, args[1] and args[2] are an id and
 * password; prints the version, then login result.
 */
#:project src/BRALALOR.csproj
using System;

namespace BRALALOR
{
    class Example
    {
        static void Main(string[] args)
        {
            ClassLogIn.connetionStringPFSP = "Server=" + args[0] + ";Database=PFSP";
            ClassLogIn login = new ClassLogIn();
            Console.WriteLine("version: " + login.versionBRALALOR());
            Console.WriteLine(login.checkID(long.Parse(args[1]), args[2]) ? ClassLogIn.kehuname + " " + ClassLogIn.logUseEmail : "wrong id or password");
        }
    }
}
