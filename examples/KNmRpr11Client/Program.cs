// Plays the part of the Delphi program that creates KNmRpr11 through COM:
// KNmRpr11Client SERVIDOR USUARIO CLAVE PROVEEDOR [FILA...]
namespace KNmRpr11Client
{
    using KNmRpr11BD;
    using Midas;
    using System;

    public class Program
    {
        public static int Main(string[] args)
        {
            KNmRpr11 cliente = new KNmRpr11();
            try
            {
                cliente.Set_Appserver(args[0], "KNmRpr11WCF");
                object datos;
                string error;
                // ProgramLogin answers 1 on failure and leaves the reason in error; the client
                // then stops with exit code 1.
                if (cliente.ProgramLogin(new object[] { args[1], args[2] }, out datos, out error) == 1)
                {
                    Console.WriteLine(error);
                    return 1;
                }
                IAppServer proveedor = cliente;
                object ownerData = null;
                int numero;
                // Arguments after the provider are rows: "1;Gerente" "2;Analista" are joined into
                // the single delta "1;Gerente\n2;Analista" and applied before the read.
                if (args.Length > 4)
                {
                    proveedor.AS_ApplyUpdates(args[3], string.Join("\n", args, 4, args.Length - 4), 0, out numero, ref ownerData);
                }
                object parametros = DBNull.Value;
                // A count of -1 asks for all rows; numero holds how many came back and is printed
                // ahead of the rows.
                object filas = proveedor.AS_GetRecords(args[3], -1, out numero, 0, "", ref parametros, ref ownerData);
                Console.WriteLine(numero);
                Console.WriteLine(filas);
                return 0;
            }
            finally
            {
                cliente.Dispose();
            }
        }
    }
}
