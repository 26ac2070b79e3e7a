// Stand-in del servicio KSlTradaWCF (el servidor de aplicaciones del fabricante, que no se reconstruye):
// una sesión por conexión; cada respuesta sale de lo que llega o de lo que la sesión guardó antes.
using System;
using System.Collections.Generic;
using System.Linq;
using KSlTradaBD.ServiceReference;
namespace KSlTradaWCF
{
    class Sesion : IKSlTradaWCF
    {
        object usuario, empresa;
        int progreso;
        readonly List<object> proveedores = new List<object>();

        void Proveedor(string nombre)
        {
            if (!proveedores.Contains(nombre)) proveedores.Add(nombre);
        }

        /// <summary>
        /// The delta and MaxErrors are ignored and null comes back, so nothing is applied. A Delphi
        /// DataSnap provider's AS_ApplyUpdates applies the delta and returns the records that
        /// failed.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Proveedor(ProviderName);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Proveedor(ProviderName);
            RecsOut = Count;
            return new object[] { ProviderName, CommandText }.Concat(Params).ToArray();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Proveedor(ProviderName);
            return Data;
        }

        public object AS_GetProviderNames() => proveedores.ToArray();

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Proveedor(ProviderName);
            return new object[] { ProviderName, OwnerData };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Proveedor(ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Proveedor(ProviderName);
            Params = new object[] { CommandText, Params };
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "Usuario no informado";
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0]))) return 1;
            usuario = pDataIN[0];
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor() => DateTime.Now;

        public void ActualizarSalidas(string pStCodProg)
        {
            if (string.IsNullOrEmpty(pStCodProg)) throw new Exception("Código de programa vacío");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN) => pDataIN.Length;

        public void AsignaEmpresa(object[] pDataIN)
        {
            empresa = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "Sentencia SQL vacía";
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0]))) return 1;
            pDataOUT = new object[] { usuario, empresa }.Concat(pDataIN).ToArray();
            pStError = "";
            return 0;
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            progreso = 0;
            pDataOut = pDataIn;
            pStError = "";
            return 0;
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            pDataOut = pDataIn;
            pStError = "";
            return ++progreso;
        }
    }
}
