using System;
using KSlTradaBD;
using KSlTradaWCF;
using Xunit;
namespace KSlTradaBD.Tests
{
    /// Cada prueba usa KSlTrada como un cliente COM, contra el stand-in del servicio en un puerto libre de loopback.
    public class KSlTradaTests : IDisposable
    {
        ServidorKSlTrada servidor = ServidorKSlTrada.Iniciar(0);
        readonly KSlTrada trada = new KSlTrada();

        public void Dispose() => servidor.Detener();

        int Conectar(string usuario, out object datos, out string error)
        {
            trada.Set_Appserver("127.0.0.1", servidor.Puerto.ToString());
            return trada.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
        }

        [Fact]
        public void ProgramLogin_DevuelveCodigoDatosYError()
        {
            Assert.Equal(0, Conectar("ana", out object datos, out string error));
            Assert.Equal(new object[] { "ana", "clave" }, datos);
            Assert.Equal("", error);

            Assert.Equal(1, trada.ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Usuario no informado", error);
        }
    }
}
