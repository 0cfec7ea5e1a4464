// Stand-in for the maker's PRIRORA.NetworkConnectedClientManagerLib library: a WCF duplex client that keeps itself connected.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using PRIRORA.NetworkConnectionManagerLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.UtilsLib;

namespace PRIRORA.NetworkConnectedClientManagerLib
{
  public class ConnectionStateChangedEventArgs : EventArgs
  {
    public ConnectionStateChangedEventArgs(bool connected)
    {
      Connected = connected;
    }

    public bool Connected { get; private set; }
  }

  public class ConnectedDuplexManagedClient<TService, TCallback> where TService : class, IKeepAlive
  {
    private readonly TCallback m_callback;
    private readonly Binding m_binding;
    private readonly EndpointAddress m_address;
    private volatile TService m_channel;

    public ConnectedDuplexManagedClient(TCallback callback, NetworkComponentType location, string serviceName,
                                        bool useTcpTelnetSettings, Binding bindingCollection)
    {
      m_callback = callback;
      m_binding = bindingCollection;
      m_address = new EndpointAddress(ConnectionUtilities.GetServiceAddress(location, serviceName));
    }

    public event EventHandler PrepareForDisconnect;
    public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateHasChanged;

    /// <summary>
    /// The open channel, or null while there is none.
    /// </summary>
    public TService Channel
    {
      get { return m_channel; }
    }

    public void StartConnecting()
    {
      new Thread(KeepConnected) {IsBackground = true}.Start();
    }

    private void KeepConnected()
    {
      while (true)
      {
        var channel = Connect();
        m_channel = channel;
        try
        {
          OnConnectionStateHasChanged(true);
          while (true)
          {
            Thread.Sleep(1000);
            channel.KeepAlive();
          }
        }
        catch (Exception)
        {
          var handler = PrepareForDisconnect;
          if (handler != null) handler(this, EventArgs.Empty);
          m_channel = null;
          ((ICommunicationObject) channel).Abort();
          OnConnectionStateHasChanged(false);
        }
      }
    }

    private TService Connect()
    {
      while (true)
      {
        var factory = new DuplexChannelFactory<TService>(new InstanceContext(m_callback), m_binding, m_address);
        try
        {
          var channel = factory.CreateChannel();
          ((ICommunicationObject) channel).Open();
          return channel;
        }
        catch (Exception)
        {
          factory.Abort();
          Thread.Sleep(500);
        }
      }
    }

    private void OnConnectionStateHasChanged(bool connected)
    {
      var handler = ConnectionStateHasChanged;
      if (handler != null) handler(this, new ConnectionStateChangedEventArgs(connected));
    }
  }

  public class ManagedClientServiceAccessor<TService, TCallback> : IAccessesService<TService> where TService : class, IKeepAlive
  {
    private readonly ConnectedDuplexManagedClient<TService, TCallback> m_client;

    public ManagedClientServiceAccessor(ConnectedDuplexManagedClient<TService, TCallback> client)
    {
      m_client = client;
    }

    public void AccessService(Action<TService> action)
    {
      var channel = m_client.Channel;
      if (channel != null) action(channel);
    }
  }
}
