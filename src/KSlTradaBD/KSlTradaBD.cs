using System;
using System.Runtime.InteropServices;
using KSlTradaBD.ServiceReference;
using KactusDiscovery;
namespace KSlTradaBD
{
    /// Las interfaces pueden utilizarse para aprovechar las características POO en el servidor.  
    /// Debido a la naturaleza de la tecnología de Automatización del Objeto COM, las características POO 
    /// clásicas como el polimorfismo y la herencia no están disponibles para las clases de .NET Framework expuestas desde un servidor COM.  
    /// Las interfaces son la única forma de aproximarse al polimorfismo para objetos COM.  
    /// Esto da como resultado alguna repetición, dado que la interfaz define la misma firma que la clase.
    /// Aunque puede ser posible utilizar las interfaces en los clientes administrados (clientes que se ejecutan bajo CLR y pueden 
    /// llevar a cabo enlaces previos), más frecuentemente se usan con algún cliente que no sea capaz de utilizar las clases directamente; 
    /// por ejemplo, un cliente escrito en un lenguaje de scripts.
    [ComVisible(true)]
    [Guid("B5B47060-0A90-4E7B-B985-324632E55D3D")]
    public interface IKSlTrada
    {
        /// <summary>
        /// Under the fixed Guid, the members of this interface and their order form the layout that
        /// early-bound COM clients compile against. Adding, removing or reordering them changes
        /// that layout.
        /// </summary>
        void Set_Appserver(string pStServidor, string pStPuerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
    /// <summary>
    /// The Guid and ProgId are what COM clients register and create this class by. AutoDual exposes
    /// the class members, including the Midas.IAppServer ones, on the class interface as well.
    /// </summary>
    [ComVisible(true)]
    [Guid("50AB16C2-0070-440E-97A0-29C52B114642")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KSlTradaBD.KSlTrada")]
    public class KSlTrada : IKSlTrada, Midas.IAppServer, IDisposable
    {
        /// Para que un cliente COM pueda crear un objeto, todas las clases deben tener explícitamente un 
        /// constructor predeterminado declarado públicamente.
        #region Generales
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// The proxy is replaced whole by Set_Appserver, including on every reconnect. It stays
        /// null until Set_Appserver has run, so a call before that ends in the general catch as a
        /// COMException built from a NullReferenceException.
        /// </summary>
        private KSlTradaBD.ServiceReference.IKSlTradaWCF com;

        /// <summary>
        /// This holds the login data from the last ProgramLogin. InicializaServer sends it again on
        /// each reconnect.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// This holds the endpoint from the last Set_Appserver, reused by InicializaServer.
        /// </summary>
        string g_servidor, g_puerto;
        
        /// <summary>
        /// The constructor leaves com null. The client sets the endpoint afterwards through
        /// Set_Appserver.
        /// </summary>
        public KSlTrada()
        {
             
        }
        /// <summary>
        /// Rebuilds the channel on the last endpoint and replays the last login, because a new
        /// channel is a new session. Only a result of 1 counts as failure here. ProgramLogin
        /// reports a communication failure or timeout as 0 with the text in g_Txterror, so that
        /// case does not throw here, and the caller's retry still goes out on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw (new COMException(g_Txterror));
            }
        }
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_servidor = pStServidor;
            g_puerto = pStPuerto;
            // The service contract requires a session. State built on the server by earlier calls
            // belongs to the previous channel and is not carried to this one.
            com = new ServiceWrapper<IKSlTradaWCF>(pStServidor, pStPuerto).Channel;
        }
        #endregion

        #region Eventos personalizados para suscribirse o anularse.

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        #endregion

        #region Midas.IAppServer Members

        /// <remarks>
        ///Despachador;Este no puede ser cambiado a públicos los parametros porque la interfaz que se esta
        ///implementando es de Midas.IAppServer que esta en la libreria del IDAutomationMidas.dll y esto
        ///no es neccesario cambiar por Tipos Publicos.
        /// </remarks>
        public object AS_ApplyUpdates(string ProviderName, 
            object Delta, int MaxErrors, 
            out int ErrorCount, ref object OwnerData)
        {
            object res;
            // FaultException derives from CommunicationException, so its clause must stay before
            // the CommunicationException one. Otherwise service faults would trigger a reconnect
            // instead of being reported. The same ordering holds in every method below.
            try
            {
                res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply would marshal to COM as an empty Variant. DBNull.Value marshals as
                // a null Variant, so the caller gets a null Variant instead.
                if(res==null){
                    return System.DBNull.Value;
                }else{
                    return res;
                }
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                // Communication failures and timeouts get one retry after reconnecting. An
                // exception from InicializaServer or from this second call is thrown inside a
                // catch clause, so the later clauses of this try do not wrap it and it reaches the
                // caller as thrown. This applies to every retry in this class.
                res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (res == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return res;
                }
            }
            catch (System.TimeoutException)
            {
                //Excepción de Semaforo Lleno
                InicializaServer();
                res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (res == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return res;
                }
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull Params becomes "", which the wrapping below sends as {""}. Any other
            // non-array value is wrapped the same way, so Params = 5 is sent as {5}. An object[]
            // is passed unchanged.
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] arrayParams;
            if (Params is object[] && !(Params is System.DBNull))
            {
                arrayParams = (object[])Params;
            }
            else
            {
                arrayParams = new object[1];
                arrayParams[0] = Params;
            }
            object res;
            try
            {
                res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParams, ref OwnerData);
                // Params is always handed back as "" after a successful call. Whatever the service
                // writes into arrayParams is not returned to the caller.
                Params = "";//nothing in php
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParams, ref OwnerData);
                Params = "";//nothing in php
                return res;
            }
            catch (System.TimeoutException)
            {
                //Excepción de Semaforo Lleno
                InicializaServer();
                res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParams, ref OwnerData);
                Params = "";//nothing in php
                return res;
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrayData;
            // Data must be DBNull or an object[], and DBNull is sent as {""}. The cast runs before
            // the try, so any other type reaches the caller as InvalidCastException, not
            // COMException.
            if (!(Data is System.DBNull))
            {
                arrayData = (object[])Data;
            }
            else
            {
                arrayData = new object[1];
                arrayData[0] = "";
            }

            try
            {
                // Communication failures get one retry after reconnecting. Timeouts are not
                // retried and are reported with the inactivity text in Message.
                // AS_GetProviderNames, AS_GetParams and AS_RowRequest follow the same policy.
                return com.AS_DataRequest(ProviderName, arrayData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException )
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                return com.AS_DataRequest(ProviderName, arrayData);
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException )
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException )
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException )
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Neither communication failures nor timeouts are retried here. Both are reported
                // to the caller as COMException.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        

        #region Funcionalidades sin error
        /// <summary>
        /// Close on a faulted channel throws, so a faulted channel is aborted instead. Disposing
        /// before Set_Appserver does nothing because com is still null.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }

        }

        /// <summary>
        /// Asigna los parámetros para la conexión al programa
        /// </summary>
        /// <param name="p_data_in"></param>
        /// <param name="p_data_out"></param>
        /// <param name="p_txtError"></param>
        /// <returns></returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The data is stored before the call, so even a failed login leaves it for
                // InicializaServer to replay.
                g_data_in = p_data_in;
                object[] arrayData_in = (object[])p_data_in;
                object[] arrayData_out;
                int res;

                res = com.ProgramLogin(arrayData_in, out arrayData_out, out p_txtError);

                p_data_out = arrayData_out;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) 
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                //no lanza exepcion por que en el login de programas se chequea si hay disponibilidad por CList
                //aun así se cubre por si el diseño cambia
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        /// <summary>
        /// Permite la ejecución de sentencias varias
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <param name="pDataOUT"></param>
        /// <returns></returns>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrayDataIn;
            // DBNull input is sent as {""}, and anything else must be an object[]. This cast is
            // outside the try, so a wrong type reaches the caller as InvalidCastException.
            if (pDataIN is System.DBNull)
            {
                arrayDataIn = new object[1];
                arrayDataIn[0] = "";
            }
            else
            {
                arrayDataIn = (object[])pDataIN;
            }
            
            try
            {
                object[] arrayDataOut;
                int res = com.Generic(arrayDataIn, out arrayDataOut);
                pDataOUT = arrayDataOut;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Generic never retries. Both communication failures and timeouts are reported
                // with the inactivity text in Message, prefixed by the exception type name.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Busca la fecha actual del servidor
        /// </summary>
        /// <returns></returns>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                // There is no retry on communication failure or timeout, and both report the
                // inactivity text. ActualizarSalidas, BuscarPathProgramaArreglo, GenerarRMT and
                // AsignaEmpresa follow the same policy, joining type name and text with two
                // spaces.
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Actualiza las salidas del programa
        /// </summary>
        /// <param name="pStCodProg"></param>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Busca la ruta del programa
        /// </summary>
        /// <param name="pArrPrograma"></param>
        /// <param name="pStParams"></param>
        /// <param name="pStTipUsua"></param>
        /// <param name="pStCodUsua"></param>
        /// <param name="pDataOUT"></param>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] arrPro = (object[])pArrPrograma;
                object[] arrayData;
                com.BuscarPathProgramaArreglo(arrPro, pStParams, pStTipUsua, pStCodUsua, out arrayData);
                pDataOUT = arrayData;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <param name="pDataIN"></param>
        /// <returns></returns>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arrayDataIn = (object[])pDataIN;
                int res = com.GenerarRMT(arrayDataIn);
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Asigna la empresa
        /// </summary>
        /// <param name="pDataIN"></param>
        public void AsignaEmpresa(object pDataIN)
        {

            try
            {
                object[] arrayDataIn = (object[])pDataIN;
                // InicializaServer replays only the login data, never this call.
                com.AsignaEmpresa(arrayDataIn);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Permite la ejecución de cualquier sentencia sql
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <param name="pDataOUT"></param>
        /// <returns></returns>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] arrayDataIn = (object[])pDataIN;
                object[] arrayDataOut;
                // Communication failures and timeouts are retried once on a new session. A
                // client-side timeout does not show whether the first request already ran on the
                // server, so the statement may execute twice.
                int res = com.EjecutarSQL(arrayDataIn, out arrayDataOut, out pStError);
                pDataOUT = arrayDataOut;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                //El servidor se ha cerrado por eso se lanza una excepcion de comunicacion
                InicializaServer();
                object[] arrayDataIn = (object[])pDataIN;
                object[] arrayDataOut;
                int res = com.EjecutarSQL(arrayDataIn, out arrayDataOut, out pStError);
                pDataOUT = arrayDataOut;
                return res;
            }
            catch (System.TimeoutException)
            {
                //Excepción de Semaforo Lleno
                InicializaServer();
                object[] arrayDataIn = (object[])pDataIN;
                object[] arrayDataOut;
                int res = com.EjecutarSQL(arrayDataIn, out arrayDataOut, out pStError);
                pDataOUT = arrayDataOut;
                return res;
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion


        #region Funcionalidades con error

        /// <summary>
        /// Inicia el proceso del programa
        /// </summary>
        /// <param name="pDataIn"></param>
        /// <param name="pDataOut"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] arrayDataIn = (object[])pDataIn;
                object[] arrayDataOut;
                // There is no retry here. A communication failure or timeout returns 0 with the
                // exception text and a boxed 0 in pDataOut, and the request is not sent again.
                int res = com.Procesar(arrayDataIn, out arrayDataOut, out pStError);
                pDataOut = arrayDataOut;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (System.TimeoutException ex)
            {
                //Excepción de Semaforo Lleno
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Actualiza la barra del progreso de un proceso
        /// </summary>
        /// <param name="pDataIn"></param>
        /// <param name="pDataOut"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] arrayDataIn = (object[])pDataIn;
                object[] arrayDataOut;
                int res;

                res = com.Progreso(arrayDataIn, out arrayDataOut, out pStError);

                pDataOut = arrayDataOut;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Dentro de Tam de Servicio se lanza una excepcion detallada
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Unlike Procesar, Progreso reconnects and sends the request once more on both
                // communication failures and timeouts.
                InicializaServer();
                object[] arrayDataIn = (object[])pDataIn;
                object[] arrayDataOut;
                int res;

                res = com.Progreso(arrayDataIn, out arrayDataOut, out pStError);

                pDataOut = arrayDataOut;
                return res;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object[] arrayDataIn = (object[])pDataIn;
                object[] arrayDataOut;
                int res;

                res = com.Progreso(arrayDataIn, out arrayDataOut, out pStError);

                pDataOut = arrayDataOut;
                return res;
            }
            catch (Exception ex)
            {
                // Excepción normal
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion


        #endregion
    }
}
