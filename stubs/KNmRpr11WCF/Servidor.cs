// Stand-in for the Kactus application server, which serves ServiceReference.IKNmRpr11WCF (Reference.cs) with
// Kactus' business logic and database: plain answers computed from what the caller sends, rows kept in memory.
namespace KNmRpr11WCF
{
    using KNmRpr11BD.ServiceReference;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servidor : IKNmRpr11WCF
    {
        // Filas de cada proveedor, comunes a todas las sesiones.
        private static readonly Dictionary<string, List<string>> proveedores = new Dictionary<string, List<string>>();
        private string usuario;
        private string empresa = "";

        public static void Main(string[] args)
        {
            ServiceHost host = Abrir(args.Length > 0 ? int.Parse(args[0]) : 8523);
            Console.WriteLine("Escuchando en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Abrir(int puerto)
        {
            ServiceHost host = new ServiceHost(typeof(Servidor));
            host.AddServiceEndpoint(typeof(IKNmRpr11WCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/KNmRpr11WCF");
            host.Open();
            return host;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("ProgramLogin", pDataIN);
            string usuario = Convert.ToString(pDataIN[0]);
            if (usuario == "" || Convert.ToString(pDataIN[1]) == "")
            {
                pDataOUT = null;
                pStError = "Usuario o clave incorrectos";
                return 1;
            }
            this.usuario = usuario;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            this.Iniciar("AsignaEmpresa", pDataIN);
            this.empresa = Convert.ToString(pDataIN[0]);
        }

        public DateTime BuscarFechaServidor()
        {
            this.Iniciar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            this.Iniciar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)(this.empresa + "/" + programa)).ToArray();
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            this.Iniciar("ActualizarSalidas", pStCodProg);
        }

        public int GenerarRMT(object[] pDataIN)
        {
            this.Iniciar("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            this.Iniciar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            this.Iniciar("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            if (pDataIN.Any(sentencia => Convert.ToString(sentencia) == ""))
            {
                pStError = "Sentencia vacía";
                return 1;
            }
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            this.Iniciar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors);
            lock (proveedores)
            {
                List<string> filas;
                if (!proveedores.TryGetValue(ProviderName, out filas))
                {
                    filas = proveedores[ProviderName] = new List<string>();
                }
                filas.AddRange(((string)Delta).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetProviderNames()
        {
            this.Iniciar("AS_GetProviderNames");
            lock (proveedores)
            {
                return string.Join("\n", proveedores.Keys);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            this.Iniciar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params);
            lock (proveedores)
            {
                List<string> filas = Filas(ProviderName);
                string[] enviadas = (Count == -1 ? filas : filas.Take(Count)).ToArray();
                RecsOut = enviadas.Length;
                return string.Join("\n", enviadas);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            this.Iniciar("AS_GetParams", ProviderName);
            lock (proveedores)
            {
                return Filas(ProviderName).Count;
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            this.Iniciar("AS_RowRequest", ProviderName, Row, RequestType);
            lock (proveedores)
            {
                return Filas(ProviderName)[Convert.ToInt32(Row)];
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            this.Iniciar("AS_DataRequest", ProviderName, Data);
            lock (proveedores)
            {
                return string.Join("\n", Filas(ProviderName).Where(fila => fila.Contains(Convert.ToString(Data[0]))));
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            this.Iniciar("AS_Execute", ProviderName, CommandText, Params);
            lock (proveedores)
            {
                Params = Filas(ProviderName).RemoveAll(fila => fila.Contains(CommandText));
            }
        }

        // Registra la llamada y exige una sesión iniciada con ProgramLogin.
        private void Iniciar(string operacion, params object[] argumentos)
        {
            Registrar(operacion, argumentos);
            if (this.usuario == null)
            {
                throw new FaultException("Sesión no iniciada");
            }
        }

        private static void Registrar(string operacion, object[] argumentos)
        {
            Console.WriteLine(operacion + "(" + string.Join(", ", argumentos.Select(Texto)) + ")");
        }

        private static string Texto(object argumento)
        {
            object[] arreglo = argumento as object[];
            return arreglo == null ? Convert.ToString(argumento).Replace("\n", "\\n") : "[" + string.Join(", ", arreglo.Select(Texto)) + "]";
        }

        private static List<string> Filas(string proveedor)
        {
            List<string> filas;
            if (!proveedores.TryGetValue(proveedor, out filas))
            {
                throw new FaultException("Proveedor no existe: " + proveedor);
            }
            return filas;
        }
    }
}
