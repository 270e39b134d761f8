/*
 * Bridges COM callers to a session-based WCF service. KNmRpr11 holds one channel, created by
 * Set_Appserver from a server and service name, and forwards every interface call through it,
 * casting arrays that arrive as plain objects to object[] and returning out arrays as objects.
 * Calls must begin with Set_Appserver and then ProgramLogin, because InicializaServer reuses the
 * names and login input they store to rebuild the channel and log in again. Service faults and
 * other failures are rethrown as COMException; several calls retry once after a communication
 * failure, and Dispose closes or aborts the channel.
 */
namespace KNmRpr11BD
{
    using Midas;
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual), ProgId("KNmRpr11BD.KNmRpr11"), Guid("4E7B0B61-0EC2-4D66-9586-5138C869A40D")]
    public class KNmRpr11 : IAppServerClient, IAppServer, IDisposable
    {
        /// <summary>
        /// The channel that every call uses. It stays null until Set_Appserver runs, so an earlier
        /// call fails inside its try block and reaches the caller as a COMException.
        /// </summary>
        private ServiceReference.IKNmRpr11WCF canal;
        /// <summary>
        /// Login input saved by ProgramLogin so that InicializaServer can repeat the same login
        /// after the channel is rebuilt.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These receive the outputs of the repeated login in InicializaServer. Only g_Txterror is
        /// read, as the text of the COMException raised when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Server and service names kept by Set_Appserver so that InicializaServer can build a new
        /// channel to the same endpoint.
        /// </summary>
        private string g_servidor;
        private string g_servicio;
        /// <summary>
        /// Inactivity text appended after the exception type name when a communication or timeout
        /// failure is reported to COM.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Makes no reconnect attempt, and every failure is rethrown as COMException.
        /// FaultException must be caught first because it derives from CommunicationException; with
        /// the order reversed, service faults would show the inactivity text instead of the
        /// service's own error.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                this.canal.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException exception)
            {
                // A fault carries the service's own error text, so only that message is passed on.
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + exception4.Message);
            }
        }

        /// <summary>
        /// On a communication failure, rebuilds the channel, logs in again and retries once. An
        /// exception raised by that retry leaves the method without being wrapped.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object resultado = this.canal.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply becomes DBNull.Value, so a COM caller receives a Null variant
                // rather than an Empty one.
                if (resultado == null)
                {
                    return DBNull.Value;
                }
                return resultado;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                object resultado = this.canal.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (resultado == null)
                {
                    return DBNull.Value;
                }
                return resultado;
            }
            catch (TimeoutException exception3)
            {
                // A timeout rebuilds the channel for the next call but is not retried here, and
                // the caller still gets the error.
                this.InicializaServer();
                throw new COMException(exception3.GetType().FullName + Message);
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] datos;
            // A DBNull Data, which is how a COM Null arrives, becomes a one-element array holding
            // an empty string. Any other value must already be an object array; because this cast
            // runs before the try, a wrong type escapes as InvalidCastException rather than
            // COMException.
            if (!(Data is DBNull))
            {
                datos = (object[])Data;
            }
            else
            {
                datos = new object[] { "" };
            }
            try
            {
                return this.canal.AS_DataRequest(ProviderName, datos);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                // Retries once on a freshly built, logged-in channel, reusing the datos array
                // prepared above.
                this.InicializaServer();
                return this.canal.AS_DataRequest(ProviderName, datos);
            }
            catch (TimeoutException exception2)
            {
                throw new COMException(exception2.GetType().FullName + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + exception3.Message);
            }
        }

        /// <summary>
        /// Unlike the other AS_ calls, a communication failure here is not retried, and its message
        /// is passed on unchanged. Params and OwnerData receive whatever the service writes back.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.canal.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + exception4.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.canal.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                // Uses the same single rebuild-and-retry as AS_DataRequest; a second failure
                // propagates as it is.
                this.InicializaServer();
                return this.canal.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException exception2)
            {
                throw new COMException(exception2.GetType().FullName + Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + exception3.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return this.canal.AS_GetProviderNames();
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.canal.AS_GetProviderNames();
            }
            catch (TimeoutException exception2)
            {
                throw new COMException(exception2.GetType().FullName + Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + exception3.Message);
            }
        }

        /// <summary>
        /// The only call that also retries after a timeout, using the same rebuild-and-retry path
        /// as for a communication failure.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // Normalises COM input: a null command becomes an empty string, and a DBNull Params
            // becomes an empty string before the wrapping below.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                Params = "";
            }
            // The contract takes object[] by reference, so a non-array value is wrapped. For
            // example, Params of 5 becomes an array holding 5, and a DBNull Params becomes an
            // array holding one empty string.
            object[] parametros;
            if ((Params is object[]) && !(Params is DBNull))
            {
                parametros = (object[])Params;
            }
            else
            {
                parametros = new object[] { Params };
            }
            try
            {
                object resultado = this.canal.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                // Whatever the service writes back into parametros is dropped; on every successful
                // path the caller's Params is reset to an empty string.
                Params = "";
                return resultado;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                object resultado = this.canal.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object resultado = this.canal.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.canal.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                // Rebuilds the channel, logs in again and repeats the request once.
                this.InicializaServer();
                return this.canal.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException exception2)
            {
                throw new COMException(exception2.GetType().FullName + Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + exception3.Message);
            }
        }

        /// <summary>
        /// pDataIN must be an object array. This cast is inside the try, so any other value reaches
        /// the caller as a COMException naming InvalidCastException. No retry is attempted.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                this.canal.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + exception4.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                // Returns the service's date and time. No failure here triggers a reconnect.
                return this.canal.BuscarFechaServidor();
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + exception4.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] datosSalida;
                // The service's output array is handed back as a plain object, which COM receives
                // as a variant array.
                this.canal.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out datosSalida);
                pDataOUT = datosSalida;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + exception4.Message);
            }
        }

        /// <summary>
        /// Calling Close on a faulted WCF channel throws, so a faulted channel is aborted instead,
        /// and a channel in any other state is closed normally. With no channel yet, Dispose does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.canal != null)
            {
                // A channel from the WCF channel factory also implements IClientChannel, which
                // exposes its state and the Close and Abort calls.
                IClientChannel channel = (IClientChannel)this.canal;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }

        /// <summary>
        /// Retries once after a communication failure. A timeout only rebuilds the channel and then
        /// reports the error, as in AS_ApplyUpdates.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] datosSalida;
            int resultado;
            try
            {
                resultado = this.canal.EjecutarSQL((object[])pDataIN, out datosSalida, out pStError);
                pDataOUT = datosSalida;
                return resultado;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                resultado = this.canal.EjecutarSQL((object[])pDataIN, out datosSalida, out pStError);
                pDataOUT = datosSalida;
                return resultado;
            }
            catch (TimeoutException exception3)
            {
                this.InicializaServer();
                throw new COMException(exception3.GetType().FullName + "  " + Message);
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + exception2.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] datos;
            int resultado;
            // A DBNull input becomes a one-element array holding an empty string. Any other value
            // is cast outside the try, so a non-array value escapes unwrapped.
            if (pDataIN is DBNull)
            {
                datos = new object[] { "" };
            }
            else
            {
                datos = (object[])pDataIN;
            }
            try
            {
                object[] datosSalida;
                resultado = this.canal.Generic(datos, out datosSalida);
                pDataOUT = datosSalida;
                return resultado;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                // There is no reconnect here; a communication failure is reported as the type name
                // followed by the inactivity text.
                throw new COMException(exception2.GetType().FullName + Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + exception4.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Casts the input inside the try and forwards it without any retry.
                return this.canal.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + Message);
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + exception4.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the stored server and service names, then repeats the last
        /// login with the stored input. It relies on Set_Appserver and ProgramLogin having run
        /// before. A login result of 1 stops the caller's retry with a COMException carrying the
        /// login's error text; this includes a login that could not reach the service, since
        /// ProgramLogin reports that case as 1.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(this.g_servidor, this.g_servicio);
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                throw new COMException(this.g_Txterror);
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is saved before the call, even if the call then fails, so
                // InicializaServer always repeats the most recent attempt.
                this.g_data_in = p_data_in;
                object[] datosSalida;
                int resultado = this.canal.ProgramLogin((object[])p_data_in, out datosSalida, out p_txtError);
                p_data_out = datosSalida;
                return resultado;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                // Communication and timeout failures are not thrown. They are reported as result
                // 1, with the exception text and a boxed 0 as data, and InicializaServer relies on
                // this value to detect a failed re-login.
                p_data_out = 0;
                p_txtError = exception2.Message;
                return 1;
            }
            catch (TimeoutException exception3)
            {
                p_data_out = 0;
                p_txtError = exception3.Message;
                return 1;
            }
            catch (Exception exception4)
            {
                throw new COMException(exception4.Message);
            }
        }

        /// <summary>
        /// Stores the endpoint names for later reconnection and replaces the current channel with
        /// one built by KactusDiscovery.ServiceWrapper. It makes no login call itself, so
        /// ProgramLogin must follow.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            this.g_servidor = valueA;
            this.g_servicio = valueB;
            this.canal = new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmRpr11WCF>(valueA, valueB).Channel;
        }
    }
}
