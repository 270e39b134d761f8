/*
 * Opens a WCF client channel of contract T to the service named servicio on servidor, over net.tcp
 * with no security, and hands it out through Channel.
 */
namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        private T channel;

        // servidor: "servidor:puerto" del servidor de aplicaciones; servicio: nombre del servicio.
        public ServiceWrapper(string servidor, string servicio)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + servidor + "/" + servicio));
            this.channel = factory.CreateChannel();
        }

        public T Channel
        {
            get
            {
                return this.channel;
            }
        }
    }
}
