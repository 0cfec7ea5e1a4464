// Stand-in for the maker's PRIRORA.NetworkConnectionManagerLib library.
using System;
using System.ServiceModel;
using System.Xml;
using PRIRORA.NetworkTypes;

namespace PRIRORA.NetworkConnectionManagerLib
{
  public static class ConnectionUtilities
  {
    public static NetworkComponentType MyAudioServerType()
    {
      return NetworkComponentType.AudioServer;
    }

    /// <summary>
    /// The address of a service on a component: the setting PRIRORA_{COMPONENT} (default net.tcp://localhost:8731/) followed by the service name.
    /// </summary>
    public static Uri GetServiceAddress(NetworkComponentType location, string serviceName)
    {
      var baseAddress = Environment.GetEnvironmentVariable("PRIRORA_" + location.ToString().ToUpperInvariant());
      return new Uri(new Uri(baseAddress ?? "net.tcp://localhost:8731/"), serviceName);
    }
  }

  public static class DefaultBindings
  {
    public static NetTcpBinding GetLargeMessageServiceBindings()
    {
      return new NetTcpBinding(SecurityMode.None)
             {
               MaxReceivedMessageSize = int.MaxValue,
               MaxBufferSize = int.MaxValue,
               ReaderQuotas = XmlDictionaryReaderQuotas.Max,
               OpenTimeout = TimeSpan.FromSeconds(3),
               SendTimeout = TimeSpan.FromSeconds(3)
             };
    }
  }
}
