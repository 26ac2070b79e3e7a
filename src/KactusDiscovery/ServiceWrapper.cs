using System.ServiceModel;
namespace KactusDiscovery
{
    /// Crea el canal WCF al servidor de aplicaciones.
    /// valueA es el host y valueB el puerto TCP del servicio: net.tcp://{valueA}:{valueB}/
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
