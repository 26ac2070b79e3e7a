using System.ServiceModel;
namespace KactusDiscovery
{
    /// Crea el canal WCF al servidor de aplicaciones.
    /// servidor y puerto son el host y el puerto TCP del servicio: net.tcp://{servidor}:{puerto}/
    /// El canal va cifrado con TLS y el servicio se autentica con su certificado, que debe ser de confianza y nombrar a servidor.
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.Transport);
            // The client presents no credential; only the service's certificate is checked.
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            // puerto goes in unchecked; text that does not form a valid URI throws
            // UriFormatException here.
            EndpointAddress address = new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/");
            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
