// Stand-in del servicio KSlTradaWCF (el servidor de aplicaciones del fabricante, que no se reconstruye):
// habla net.tcp como lo envía el cliente WCF (.NET Message Framing con el codificador binario del propio
// paquete WCF), solo en loopback, cifrado con TLS como el servicio real, y reparte cada operación a la
// Sesion de su conexión.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;
using KSlTradaBD.ServiceReference;
namespace KSlTradaWCF
{
    public class ServidorKSlTrada
    {
        const string Ns = "http://kactus";
        readonly TcpListener listener;
        readonly List<TcpClient> clientes = new List<TcpClient>();
        readonly X509Certificate2 certificado;

        public int Puerto => ((IPEndPoint)listener.LocalEndpoint).Port;

        ServidorKSlTrada(int puerto, X509Certificate2 certificado)
        {
            this.certificado = certificado;
            listener = new TcpListener(IPAddress.Loopback, puerto);
            listener.Start();
            new Thread(Aceptar) { IsBackground = true }.Start();
        }

        /// Presenta el certificado del stand-in, que nombra a localhost y es de confianza para el usuario actual.
        public static ServidorKSlTrada Iniciar(int puerto) => new ServidorKSlTrada(puerto, Certificado.Value);

        /// Sin TLS: un servidor que no se autentica, como uno que suplanta al servicio.
        public static ServidorKSlTrada IniciarSinTls(int puerto) => new ServidorKSlTrada(puerto, null);

        /// El certificado del stand-in se crea una vez y se guarda en CurrentUser\My con su clave y en
        /// CurrentUser\Root, como instala el administrador el certificado del servicio real.
        static readonly Lazy<X509Certificate2> Certificado = new Lazy<X509Certificate2>(() =>
        {
            using X509Store propios = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            propios.Open(OpenFlags.ReadWrite);
            X509Certificate2 guardado = propios.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=KSlTradaWCF stand-in", false)
                .FirstOrDefault(c => c.HasPrivateKey && c.NotAfter > DateTime.Now.AddDays(1));
            if (guardado != null) return guardado;
            using RSA clave = RSA.Create(2048);
            CertificateRequest pedido = new CertificateRequest("CN=KSlTradaWCF stand-in", clave, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            SubjectAlternativeNameBuilder nombres = new SubjectAlternativeNameBuilder();
            nombres.AddDnsName("localhost");
            pedido.CertificateExtensions.Add(nombres.Build());
            X509Certificate2 nuevo = pedido.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            propios.Add(nuevo);
            using X509Store raices = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            raices.Open(OpenFlags.ReadWrite);
            raices.Add(X509CertificateLoader.LoadCertificate(nuevo.RawData));
            return nuevo;
        });

        /// Cierra el listener y todas las sesiones abiertas, como el servicio real al vencer la inactividad.
        public void Detener()
        {
            listener.Stop();
            lock (clientes) clientes.ForEach(c => c.Client.Close(0));    // aborta la conexión (RST), como el servicio real
        }

        void Aceptar()
        {
            try
            {
                while (true)
                {
                    TcpClient cliente = listener.AcceptTcpClient();
                    lock (clientes) clientes.Add(cliente);
                    new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Atender(TcpClient cliente)
        {
            MessageEncoder encoder = new BinaryMessageEncodingBindingElement().CreateMessageEncoderFactory().CreateSessionEncoder();
            BufferManager buffers = BufferManager.CreateBufferManager(0, int.MaxValue);
            Sesion sesion = new Sesion();
            try
            {
                Stream s = cliente.GetStream();
                while (true)
                {
                    switch (s.ReadByte())
                    {
                        // The version bytes are read and dropped, so any framing version is
                        // accepted. A WCF net.tcp listener answers an unsupported version with a
                        // Fault record instead.
                        case 0x00: Leer(s, 2); break;                  // versión
                        // The mode and encoding values are not checked, and every envelope is
                        // decoded with the binary session encoder. A WCF net.tcp listener faults a
                        // connection whose encoding does not match its binding.
                        case 0x01: case 0x03: Leer(s, 1); break;       // modo, codificación conocida
                        case 0x02: Leer(s, LeerTamaño(s)); break;      // via
                        case 0x09:                                     // pide TLS
                            // The upgrade name is read without being checked, so any upgrade
                            // request is answered with TLS. WCF accepts only the upgrades its
                            // binding supports.
                            Leer(s, LeerTamaño(s));
                            if (certificado == null) return;
                            s.WriteByte(0x0A);
                            SslStream tls = new SslStream(s);
                            tls.AuthenticateAsServer(certificado);
                            s = tls;
                            break;
                        case 0x0C:                                     // fin del preámbulo: sin TLS no hay sesión
                            if (certificado != null && !(s is SslStream)) return;
                            s.WriteByte(0x0B);
                            break;
                        case 0x06:                                     // sobre con tamaño
                            Message peticion = encoder.ReadMessage(new ArraySegment<byte>(Leer(s, LeerTamaño(s))), buffers);
                            ArraySegment<byte> respuesta = encoder.WriteMessage(Responder(sesion, peticion, encoder.MessageVersion), int.MaxValue, buffers);
                            s.WriteByte(0x06);
                            for (uint n = (uint)respuesta.Count; ; n >>= 7)
                            {
                                if (n < 0x80) { s.WriteByte((byte)n); break; }
                                s.WriteByte((byte)(n | 0x80));
                            }
                            s.Write(respuesta.Array, respuesta.Offset, respuesta.Count);
                            break;
                        case 0x07: s.WriteByte(0x07); return;          // fin
                        // An unknown record, such as an extensible encoding, just closes the
                        // connection with no Fault record sent back. WCF framing reports the error
                        // before closing.
                        default: return;
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                cliente.Close();
                lock (clientes) clientes.Remove(cliente);
            }
        }

        static byte[] Leer(Stream s, int tamaño)
        {
            byte[] datos = new byte[tamaño];
            s.ReadExactly(datos);
            return datos;
        }

        static int LeerTamaño(Stream s)
        {
            int tamaño = 0;
            for (int desplazamiento = 0; ; desplazamiento += 7)
            {
                int b = s.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                tamaño |= (b & 0x7F) << desplazamiento;
                if (b < 0x80) return tamaño;
            }
        }

        static DataContractSerializer Serializador(ParameterInfo p, string nombre) =>
            new DataContractSerializer(p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType, nombre, Ns, new[] { typeof(object[]) });

        static Message Responder(Sesion sesion, Message peticion, MessageVersion version)
        {
            string accion = peticion.Headers.Action;
            string operacion = accion.Substring(accion.LastIndexOf('/') + 1);
            MethodInfo metodo = typeof(IKSlTradaWCF).GetMethod(operacion);
            ParameterInfo[] parametros = metodo.GetParameters();
            object[] argumentos = new object[parametros.Length];
            XmlDictionaryReader lector = peticion.GetReaderAtBodyContents();
            lector.ReadStartElement(operacion, Ns);
            for (int i = 0; i < parametros.Length; i++)
                if (!parametros[i].IsOut) argumentos[i] = Serializador(parametros[i], parametros[i].Name).ReadObject(lector);
            Console.WriteLine(operacion + "(" + string.Join(", ", argumentos.Where((a, i) => !parametros[i].IsOut).Select(Texto)) + ")");

            Message respuesta;
            try
            {
                object resultado = metodo.Invoke(sesion, argumentos);
                MemoryStream cuerpo = new MemoryStream();
                using (XmlDictionaryWriter escritor = XmlDictionaryWriter.CreateTextWriter(cuerpo))
                {
                    escritor.WriteStartElement(operacion + "Response", Ns);
                    if (metodo.ReturnType != typeof(void))
                        Serializador(metodo.ReturnParameter, operacion + "Result").WriteObject(escritor, resultado);
                    for (int i = 0; i < parametros.Length; i++)
                        if (parametros[i].ParameterType.IsByRef) Serializador(parametros[i], parametros[i].Name).WriteObject(escritor, argumentos[i]);
                    escritor.WriteEndElement();
                }
                respuesta = Message.CreateMessage(version, accion + "Response", XmlDictionaryReader.CreateTextReader(cuerpo.ToArray(), XmlDictionaryReaderQuotas.Max));
            }
            catch (TargetInvocationException ex)
            {
                respuesta = Message.CreateMessage(version, FaultCode.CreateSenderFaultCode(null), ex.InnerException.Message, "http://www.w3.org/2005/08/addressing/soap/fault");
            }
            respuesta.Headers.RelatesTo = peticion.Headers.MessageId;
            return respuesta;
        }

        static string Texto(object valor) =>
            valor is object[] arreglo ? "[" + string.Join(", ", arreglo.Select(Texto)) + "]" : Convert.ToString(valor);
    }
}
