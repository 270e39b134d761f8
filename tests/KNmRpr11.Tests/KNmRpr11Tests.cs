/*
 * Each test starts the Servidor host on a loopback port and drives KNmRpr11 clients against it,
 * both through their own methods and through IAppServer. Conectar logs in as "ana", while Crear
 * only sets the server, so calls that need a session fail. Rows live in static memory of Servidor
 * and outlive any host. Some tests close or abort the host and reopen it on the same port to see
 * how a client behaves after losing its server.
 */
namespace KNmRpr11BD.Tests
{
    using KNmRpr11WCF;
    using Midas;
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using Xunit;

    // Each test has its own stand-in server on a free localhost port; the providers are shared, so each test names its own.
    public class KNmRpr11Tests : IDisposable
    {
        private readonly int puerto;
        private ServiceHost servidor;
        private object ownerData;

        public KNmRpr11Tests()
        {
            // Port 0 lets the system choose a free port; the listener is stopped at once so that
            // Servidor.Abrir can bind that same port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            this.servidor = Servidor.Abrir(this.puerto);
        }

        public void Dispose()
        {
            // Aborts whichever host servidor holds at the end, including one reopened during the
            // test.
            this.servidor.Abort();
        }

        private KNmRpr11 Crear()
        {
            KNmRpr11 cliente = new KNmRpr11();
            cliente.Set_Appserver("localhost:" + this.puerto, "KNmRpr11WCF");
            return cliente;
        }

        private KNmRpr11 Conectar()
        {
            KNmRpr11 cliente = this.Crear();
            object datos;
            string error;
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
            return cliente;
        }

        private object Leer(IAppServer proveedor, string nombre, int cantidad, out int enviadas)
        {
            // Params goes out as DBNull.Value, and every read here requires it to come back as an
            // empty string.
            object parametros = DBNull.Value;
            object filas = proveedor.AS_GetRecords(nombre, cantidad, out enviadas, 0, null, ref parametros, ref this.ownerData);
            Assert.Equal("", parametros);
            return filas;
        }

        [Fact]
        public void ProgramLoginDevuelveElUsuarioOElErrorDelServidor()
        {
            KNmRpr11 cliente = this.Crear();
            object datos;
            string error;
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
            Assert.Equal(new object[] { "ana" }, datos);
            Assert.Equal(1, cliente.ProgramLogin(new object[] { "ana", "" }, out datos, out error));
            Assert.Equal("Usuario o clave incorrectos", error);
            // With the host aborted, ProgramLogin must report failure with 1 rather than throw.
            this.servidor.Abort();
            Assert.Equal(1, cliente.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
        }

        [Fact]
        public void ElProveedorGuardaYDevuelveSusFilasPorIAppServer()
        {
            IAppServer proveedor = this.Conectar();
            int numero;
            // The three lines of the delta become three rows of Cargos; the call must give
            // DBNull.Value and an error count of 0.
            Assert.Equal(DBNull.Value, proveedor.AS_ApplyUpdates("Cargos", "1;Gerente\n2;Analista\n3;Auxiliar", 0, out numero, ref this.ownerData));
            Assert.Equal(0, numero);
            Assert.Equal("1;Gerente\n2;Analista\n3;Auxiliar", this.Leer(proveedor, "Cargos", -1, out numero));
            Assert.Equal(3, numero);
            // Count 2 keeps the first two rows in the order they were applied.
            Assert.Equal("1;Gerente\n2;Analista", this.Leer(proveedor, "Cargos", 2, out numero));
            Assert.Equal(2, numero);
            Assert.Contains("Cargos", ((string)proveedor.AS_GetProviderNames()).Split('\n'));
            Assert.Equal(3, proveedor.AS_GetParams("Cargos", ref this.ownerData));
            Assert.Equal("2;Analista", proveedor.AS_RowRequest("Cargos", 1, 0, ref this.ownerData));
            // Rows are filtered by substring: "n" occurs in Gerente and Analista but not in
            // Auxiliar.
            Assert.Equal("1;Gerente\n2;Analista", proveedor.AS_DataRequest("Cargos", new object[] { "n" }));
            object parametros = null;
            // Removes every row containing "Aux" and returns through parametros how many were
            // removed, here 1.
            proveedor.AS_Execute("Cargos", "Aux", ref parametros, ref this.ownerData);
            Assert.Equal(1, parametros);
            Assert.Equal("1;Gerente\n2;Analista", this.Leer(proveedor, "Cargos", -1, out numero));
        }

        [Fact]
        public void LasLlamadasDeEmpresaYProgramasDanLaRespuestaDelServidor()
        {
            KNmRpr11 cliente = this.Conectar();
            object salida;
            string error;
            cliente.AsignaEmpresa(new object[] { "EMP01" });
            // Each program comes back prefixed by the company set just before, so "NmRpr11"
            // becomes "EMP01/NmRpr11".
            cliente.BuscarPathProgramaArreglo(new object[] { "NmRpr11", "NmNomin" }, "", "A", "ana", out salida);
            Assert.Equal(new object[] { "EMP01/NmRpr11", "EMP01/NmNomin" }, salida);
            Assert.InRange(cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            cliente.ActualizarSalidas("NmRpr11");
            Assert.Equal(2, cliente.GenerarRMT(new object[] { "2026", "12" }));
            Assert.Equal(2, cliente.Generic(new object[] { "a", 1 }, out salida));
            Assert.Equal(new object[] { "a", 1 }, salida);
            // DBNull.Value must reach the server as a one-element array holding "", which Generic
            // echoes with a count of 1.
            Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, salida);
            Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "SELECT 1" }, salida);
            // A single empty statement among several is enough for the answer 1.
            Assert.Equal(1, cliente.EjecutarSQL(new object[] { "SELECT 1", "" }, out salida, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void LosErroresDelServidorLleganComoCOMException()
        {
            KNmRpr11 cliente = this.Crear();
            // A server fault must surface as a COMException whose message carries the fault text.
            Assert.Contains("Sesión no iniciada", Assert.Throws<COMException>(() => cliente.BuscarFechaServidor()).Message);
            object parametros = null;
            Assert.Contains("Proveedor no existe: Ninguno", Assert.Throws<COMException>(() => this.Conectar().AS_GetParams("Ninguno", ref parametros)).Message);
        }

        [Fact]
        public void AS_GetRecordsSeReconectaTrasUnaCaidaDelServidor()
        {
            KNmRpr11 cliente = this.Conectar();
            int numero;
            cliente.AS_ApplyUpdates("Sedes", "Bogota", 0, out numero, ref this.ownerData);
            // Reopening the host ends the client's session, yet the read must still succeed and
            // find "Bogota" in the static rows.
            this.servidor.Close();
            this.servidor = Servidor.Abrir(this.puerto);
            Assert.Equal("Bogota", this.Leer(cliente, "Sedes", -1, out numero));
        }

        [Fact]
        public void LasEscriturasNoSeRepitenTrasUnTiempoAgotado()
        {
            KNmRpr11 cliente = this.Conectar();
            KNmRpr11 otro = this.Conectar();
            int numero;
            object salida;
            string error;
            cliente.AS_ApplyUpdates("Turnos", "Diurno", 0, out numero, ref this.ownerData);
            this.servidor.Close();
            this.servidor = Servidor.Abrir(this.puerto);
            // After the restart, a write from either client must fail instead of being sent again,
            // so "Nocturno" never reaches Turnos.
            Assert.Throws<COMException>(() => cliente.AS_ApplyUpdates("Turnos", "Nocturno", 0, out numero, ref this.ownerData));
            Assert.Throws<COMException>(() => otro.EjecutarSQL(new object[] { "UPDATE Turnos" }, out salida, out error));
            Assert.Equal("Diurno", this.Leer(cliente, "Turnos", -1, out numero));
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            KNmRpr11 cliente = this.Conectar();
            cliente.Dispose();
            // Once disposed, the client must fail every call with a COMException.
            Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
        }
    }
}
