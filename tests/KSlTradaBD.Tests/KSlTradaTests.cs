/*
 * Runs KSlTrada against a ServidorKSlTrada on a loopback port that the system picks. xUnit makes a
 * new instance for each fact, so each fact gets its own server and KSlTrada from the field
 * initializers, and Dispose stops that server. Most facts call Conectar first because the Sesion
 * behind each connection keeps user, company and progress, and many expected values are that state
 * or the input echoed back. Reiniciar drops the open sessions but keeps the port, which drives
 * KSlTrada's reconnection.
 */
using System;
using System.Runtime.InteropServices;
using KSlTradaBD;
using KSlTradaWCF;
using Xunit;
namespace KSlTradaBD.Tests
{
    /// Cada prueba usa KSlTrada como un cliente COM, contra el stand-in del servicio en un puerto libre de loopback.
    public class KSlTradaTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back through Puerto. The field is
        /// not readonly because Reiniciar replaces the server.
        /// </summary>
        ServidorKSlTrada servidor = ServidorKSlTrada.Iniciar(0);
        readonly KSlTrada trada = new KSlTrada();

        public void Dispose() => servidor.Detener();

        int Conectar(string usuario, out object datos, out string error)
        {
            // The server's certificate carries only the DNS name localhost, which matches this
            // host name.
            trada.Set_Appserver("localhost", servidor.Puerto.ToString());
            return trada.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
        }

        /// El servicio cierra sus sesiones: se detiene y vuelve a iniciar en el mismo puerto.
        void Reiniciar()
        {
            int puerto = servidor.Puerto;
            servidor.Detener();
            servidor = ServidorKSlTrada.Iniciar(puerto);
        }

        [Fact]
        public void ProgramLogin_DevuelveCodigoDatosYError()
        {
            Assert.Equal(0, Conectar("ana", out object datos, out string error));
            // Sesion hands the input array back as the output, so datos echoes the user and the
            // clave.
            Assert.Equal(new object[] { "ana", "clave" }, datos);
            Assert.Equal("", error);

            Assert.Equal(1, trada.ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Usuario no informado", error);

            ServidorKSlTrada sinTls = ServidorKSlTrada.IniciarSinTls(0);    // no se autentica: no recibe la clave
            trada.Set_Appserver("localhost", sinTls.Puerto.ToString());
            // The session ends before the login reaches the server. Even so, ProgramLogin returns
            // 0 and reports the failure through datos set to 0 and a non-empty error, rather than
            // throwing.
            Assert.Equal(0, trada.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
            Assert.Equal(0, datos);
            Assert.NotEmpty(error);
            sinTls.Detener();
        }

        [Fact]
        public void Generic_EnviaLosDatosYUnDBNullComoUnItemVacio()
        {
            Conectar("ana", out _, out _);
            Assert.Equal(2, trada.Generic(new object[] { "NM_EMPLE", 10 }, out object datos));
            Assert.Equal(new object[] { "NM_EMPLE", 10 }, datos);
            // DBNull arrives at Sesion as a one-element array holding an empty string, so Generic
            // counts 1 and echoes that array.
            Assert.Equal(1, trada.Generic(DBNull.Value, out datos));
            Assert.Equal(new object[] { "" }, datos);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServicio()
        {
            Conectar("ana", out _, out _);
            // Sesion answers with DateTime.Now on the same machine, so a minute either way is
            // enough slack.
            Assert.InRange(trada.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_ConCodigoVacioLanzaElMensajeDelServicio()
        {
            Conectar("ana", out _, out _);
            trada.ActualizarSalidas("NMPRLIQU");
            // The exception Sesion throws for an empty code travels back as a fault, and KSlTrada
            // raises a COMException with the same text.
            Assert.Equal("Código de programa vacío", Assert.Throws<COMException>(() => trada.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_EnviaElArregloYLosParametros()
        {
            Conectar("ana", out _, out _);
            trada.BuscarPathProgramaArreglo(new object[] { "NMPRLIQU" }, "P1=A", "ADM", "ana", out object datos);
            Assert.Equal(new object[] { "NMPRLIQU", "P1=A", "ADM", "ana" }, datos);
        }

        [Fact]
        public void GenerarRMT_DevuelveLaRespuestaDelServicio()
        {
            Conectar("ana", out _, out _);
            Assert.Equal(3, trada.GenerarRMT(new object[] { "RMT", 2026, 12 }));
        }

        [Fact]
        public void AsignaEmpresa_SeVeEnElEjecutarSQLSiguiente()
        {
            Conectar("ana", out _, out _);
            trada.AsignaEmpresa(new object[] { "EMP01" });
            trada.EjecutarSQL(new object[] { "SELECT 1" }, out object datos, out _);
            // The user from ProgramLogin and the company from AsignaEmpresa stay in the
            // connection's Sesion and are put ahead of the SQL.
            Assert.Equal(new object[] { "ana", "EMP01", "SELECT 1" }, datos);
        }

        [Fact]
        public void EjecutarSQL_DevuelveDatosYElErrorDeUnaSentenciaVacia()
        {
            Conectar("ana", out _, out _);
            Assert.Equal(0, trada.EjecutarSQL(new object[] { "SELECT 1" }, out object datos, out string error));
            Assert.Equal(new object[] { "ana", null, "SELECT 1" }, datos);
            Assert.Equal(1, trada.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.Equal("Sentencia SQL vacía", error);
        }

        [Fact]
        public void ProcesarYProgreso_AvanzanElProgresoDelProceso()
        {
            Conectar("ana", out _, out _);
            // Procesar resets the counter to 0 and each Progreso adds one before returning, giving
            // 1 and then 2.
            Assert.Equal(0, trada.Procesar(new object[] { "NMPRLIQU" }, out object datos, out _));
            Assert.Equal(new object[] { "NMPRLIQU" }, datos);
            Assert.Equal(1, trada.Progreso(new object[] { "NMPRLIQU" }, out datos, out _));
            Assert.Equal(2, trada.Progreso(new object[] { "NMPRLIQU" }, out datos, out _));
            Assert.Equal(new object[] { "NMPRLIQU" }, datos);
        }

        [Fact]
        public void MidasLectura_GetRecordsDataRequestYRowRequest()
        {
            Conectar("ana", out _, out _);
            object parametros = DBNull.Value, owner = null;
            // Sesion returns the provider, the command, then the Params items. A null command and
            // DBNull Params both come back as empty strings, and RecsOut is the requested Count.
            Assert.Equal(new object[] { "dsp", "", "" }, trada.AS_GetRecords("dsp", 5, out int recsOut, 0, null, ref parametros, ref owner));
            Assert.Equal(5, recsOut);
            Assert.Equal("", parametros);
            parametros = "01";
            // A scalar Params such as "01" reaches Sesion as a one-element array, so it ends up as
            // the third item.
            Assert.Equal(new object[] { "dsp", "SELECT", "01" }, trada.AS_GetRecords("dsp", 5, out recsOut, 0, "SELECT", ref parametros, ref owner));
            Assert.Equal(new object[] { "" }, trada.AS_DataRequest("dsp", DBNull.Value));
            Assert.Equal("fila", trada.AS_RowRequest("dsp", "fila", 1, ref owner));
        }

        [Fact]
        public void MidasProveedores_GetParamsYGetProviderNames()
        {
            Conectar("ana", out _, out _);
            object owner = "dueño";
            // The owner value goes to the server by ref, and Sesion returns it beside the provider
            // name.
            Assert.Equal(new object[] { "dspA", "dueño" }, trada.AS_GetParams("dspA", ref owner));
            trada.AS_GetParams("dspB", ref owner);
            // Sesion lists only the providers this connection has named, in first-use order and
            // without duplicates.
            Assert.Equal(new object[] { "dspA", "dspB" }, trada.AS_GetProviderNames());
        }

        [Fact]
        public void MidasEscritura_ApplyUpdatesYExecute()
        {
            Conectar("ana", out _, out _);
            object owner = null, parametros = new object[] { "EMP01" };
            Assert.Equal(DBNull.Value, trada.AS_ApplyUpdates("dsp", "delta", 0, out int errores, ref owner));
            Assert.Equal(0, errores);
            trada.AS_Execute("dsp", "UPDATE", ref parametros, ref owner);
            // Sesion replaces Params with the command and the old Params, and the new value comes
            // back through ref.
            Assert.Equal(new object[] { "UPDATE", new object[] { "EMP01" } }, parametros);
        }

        [Fact]
        public void Reconexion_ReintentaConElLoginGuardadoYSinReintentoLanzaElMensaje()
        {
            Conectar("ana", out _, out _);
            Reiniciar();
            // The call after the restart succeeds and carries user ana, so the login saved by
            // Conectar was replayed on the new session. The company is null because none was
            // assigned.
            trada.EjecutarSQL(new object[] { "SELECT 1" }, out object datos, out _);
            Assert.Equal(new object[] { "ana", null, "SELECT 1" }, datos);
            Reiniciar();
            // After the second restart, Generic does not reconnect and throws, with a message
            // ending in the inactivity text.
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente",
                Assert.Throws<COMException>(() => trada.Generic(new object[] { "x" }, out _)).Message);
        }

        [Fact]
        public void Reconexion_LoginRechazadoLanzaElErrorDelServicio()
        {
            // The rejected login is still saved, so after the restart its replay fails and the
            // service's error becomes the COMException message.
            Conectar("", out _, out _);
            Reiniciar();
            object parametros = "01", owner = null;
            Assert.Equal("Usuario no informado",
                Assert.Throws<COMException>(() => trada.AS_GetRecords("dsp", 1, out _, 0, "SELECT", ref parametros, ref owner)).Message);
        }

        [Fact]
        public void ServicioCaido_ProgramLoginYProcesarDevuelvenElErrorSinLanzar()
        {
            Conectar("ana", out _, out _);
            servidor.Detener();
            // With nothing listening, these two calls report the failure through error and return
            // 0 instead of throwing.
            Assert.Equal(0, trada.ProgramLogin(new object[] { "ana" }, out object datos, out string error));
            Assert.Equal(0, datos);
            Assert.NotEmpty(error);
            Assert.Equal(0, trada.Procesar(new object[] { "NMPRLIQU" }, out datos, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void Dispose_CierraElCanalYAbortaUnCanalEnFalla()
        {
            Conectar("ana", out _, out _);
            trada.Dispose();
            Assert.Throws<COMException>(() => trada.Generic(new object[] { "x" }, out _));

            Conectar("ana", out _, out _);
            Reiniciar();
            // The restart leaves the channel failed, so the call throws.
            Assert.Throws<COMException>(() => trada.Generic(new object[] { "x" }, out _));
            // Dispose on a failed channel must not throw for the fact to pass.
            trada.Dispose();
        }
    }
}
