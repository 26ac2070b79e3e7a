using System.ServiceModel;
namespace KactusDiscovery
{
    /// Crea el canal WCF al servidor de aplicaciones.
    /// valueA es el host y valueB el puerto TCP del servicio: net.tcp://{valueA}:{valueB}/
    /// El canal va cifrado con TLS y el servicio se autentica con su certificado, que debe ser de confianza y nombrar a valueA.
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.Transport);
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
