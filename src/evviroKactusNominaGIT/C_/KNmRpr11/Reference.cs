namespace KNmRpr11BD.ServiceReference
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName="ServiceReference.IKNmRpr11WCF", Namespace="http://kactus", SessionMode=SessionMode.Required)]
    public interface IKNmRpr11WCF
    {
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmRpr11WCF/AS_ApplyUpdatesResponse"), ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        [ServiceKnownType(typeof(object[])), OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_DataRequest", ReplyAction="http://kactus/IKNmRpr11WCF/AS_DataRequestResponse")]
        object AS_DataRequest(string ProviderName, object[] Data);
        [ServiceKnownType(typeof(object[])), OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_Execute", ReplyAction="http://kactus/IKNmRpr11WCF/AS_ExecuteResponse")]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_GetParams", ReplyAction="http://kactus/IKNmRpr11WCF/AS_GetParamsResponse"), ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmRpr11WCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        [ServiceKnownType(typeof(object[])), OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_GetRecords", ReplyAction="http://kactus/IKNmRpr11WCF/AS_GetRecordsResponse")]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/AS_RowRequest", ReplyAction="http://kactus/IKNmRpr11WCF/AS_RowRequestResponse"), ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        [ServiceKnownType(typeof(object[])), OperationContract(Action="http://kactus/IKNmRpr11WCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmRpr11WCF/AsignaEmpresaResponse")]
        void AsignaEmpresa(object[] pDataIN);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmRpr11WCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmRpr11WCF/BuscarPathProgramaArregloResponse"), ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/EjecutarSQL", ReplyAction="http://kactus/IKNmRpr11WCF/EjecutarSQLResponse"), ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/Generic", ReplyAction="http://kactus/IKNmRpr11WCF/GenericResponse"), ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/GenerarRMT", ReplyAction="http://kactus/IKNmRpr11WCF/GenerarRMTResponse"), ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmRpr11WCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        [OperationContract(Action="http://kactus/IKNmRpr11WCF/ProgramLogin", ReplyAction="http://kactus/IKNmRpr11WCF/ProgramLoginResponse"), ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
