/*
 * Declares the COM-visible interface, with a fixed GUID, for the calls that KNmRpr11 forwards to
 * the service. Set_Appserver picks the server and service, and ProgramLogin logs in; both are
 * needed before the other calls work.
 */
namespace KNmRpr11BD
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true), Guid("3AB08280-677E-4A1B-B212-E10D207B1171")]
    public interface IAppServerClient
    {
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
