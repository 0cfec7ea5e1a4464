/*
 * Keeps a duplex WCF client connected to the offline configuration service on the local audio
 * server, with the supplied callback subscribed to it. The constructor records this machine's
 * network identity, builds the duplex client around the callback, wires the connection events and
 * starts connecting. Each connected report triggers a Subscribe call through the service accessor,
 * and each disconnected report clears the subscription flag. Both paths share one lock over
 * IsSubscribed. SubscriptionStateChanged is raised on a thread-pool task only when the flag
 * actually flips.
 */
using System;
using System.Threading.Tasks;
using PRIRORA.NetworkConnectedClientManagerLib;
using PRIRORA.NetworkConnectionManagerLib;
using PRIRORA.NetworkDatabaseLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.OfflineConfig.Network.Data;

namespace PRIRORA.OfflineConfig.Network.Client
{
  /// <summary>
  /// Helper class that sets up communication with the offline configuration service.
  /// </summary>
  public sealed class OfflineConfigServiceCallbackConnector
  {
    private readonly ClientDataType m_dataType;
    /// <summary>
    /// Resolved once per instance, so the client targets this server type for its whole lifetime.
    /// </summary>
    private readonly NetworkComponentType m_serviceLocation = ConnectionUtilities.MyAudioServerType();
    private readonly object m_subscriptionStateLock = new object();
    /// <summary>
    /// One id per connector instance, so every resubscription after a reconnect presents the same
    /// client id.
    /// </summary>
    private readonly Guid m_guid = Guid.NewGuid();
    private readonly UtilsLib.IAccessesService<IOfflineConfigService> m_serviceAccessor;
    private readonly NetworkInfo m_subscriberInfo;

    public OfflineConfigServiceCallbackConnector(IOfflineConfigServiceCallback serviceCallback, ClientDataType dataType)
    {
      m_dataType = dataType;

      // Group, rank, index and main-surface flag are captured once here and reused unchanged on
      // every later Subscribe call.
      m_subscriberInfo = new NetworkInfo(NetworkGroupManager.Instance.GetNetworkGroup(),
                                         NetworkGroupManager.Instance.GetMachineRank(),
                                         NetworkGroupManager.Instance.GetNetworkIndex(),
                                         NetworkGroupManager.Instance.GetPartOfMainControlSurface());

      var client = new ConnectedDuplexManagedClient<IOfflineConfigService, IOfflineConfigServiceCallback>(serviceCallback,
                                                                                                          m_serviceLocation,
                                                                                                          typeof(IOfflineConfigService).ToString(),
                                                                                                          useTcpTelnetSettings: false,
                                                                                                          bindingCollection: DefaultBindings.GetLargeMessageServiceBindings());

      m_serviceAccessor = new ManagedClientServiceAccessor<IOfflineConfigService, IOfflineConfigServiceCallback>(client);

      // Handlers are attached before StartConnecting so an early connected notification reaches
      // them.
      client.PrepareForDisconnect += ConnectedDuplexManagedClient_PrepareForDisconnect;
      client.ConnectionStateHasChanged += ConnectedDuplexManagedClient_ConnectionStateHasChanged;

      client.StartConnecting();
    }

    public event EventHandler SubscriptionStateChanged;

    private void SubscribeToService()
    {
      // The accessor supplies the service proxy to the private overload below, where the actual
      // subscription and flag update happen.
      ServiceAccessor.AccessService(SubscribeToService);
    }

    public bool IsSubscribed { get; private set; }

    public UtilsLib.IAccessesService<IOfflineConfigService> ServiceAccessor
    {
      get { return m_serviceAccessor; }
    }

    private void ConnectedDuplexManagedClient_PrepareForDisconnect(object sender, EventArgs eventArgs)
    {
    }

    private void ConnectedDuplexManagedClient_ConnectionStateHasChanged(object sender, ConnectionStateChangedEventArgs connectionStateChangedEventArgs)
    {
      // Repeated connected reports are harmless because the subscribe path returns early while
      // already subscribed.
      if (connectionStateChangedEventArgs.Connected)
      {
        SubscribeToService();
      }
      else
      {
        HandleDisconnectedFromService();
      }
    }

    private void SubscribeToService(IOfflineConfigService service)
    {
      lock (m_subscriptionStateLock)
      {
        // When already subscribed, there is no second Subscribe call and no announcement; only a
        // disconnected report clears the flag.
        if (IsSubscribed) return;

        service.Subscribe(m_guid, m_dataType, m_subscriberInfo);

        // Set only after Subscribe returns, so if the call throws, the flag stays false and
        // nothing is announced.
        IsSubscribed = true;
      }

      // Raised after the lock is released, so handlers that read IsSubscribed do not wait on this
      // lock.
      AnnounceSubscriptionStateChanged();
    }

    private void HandleDisconnectedFromService()
    {
      lock (m_subscriptionStateLock)
      {
        // A disconnect without a prior subscription is ignored, so listeners hear only real state
        // changes.
        if (!IsSubscribed)
        {
          return;
        }
        IsSubscribed = false;
      }

      AnnounceSubscriptionStateChanged();
    }

    private void AnnounceSubscriptionStateChanged()
    {
      // run announcement in a new thread, because we don't know if the callback
      // will wait for a valid subscription, and we have a session lock acquired.
      Task.Run(() =>
               {
                 try
                 {
                   UtilsLib.ThreadManager.AddAndSetDebugName(GetType() + ".AnnounceSubscriptionStateChanged");

                   OnSubscriptionStateChanged();
                 }
                 catch (Exception)
                 {
                   // Handler exceptions are swallowed unless the process is set to terminate on
                   // unhandled exceptions, in which case they are rethrown inside the task.
                   if (UtilsLib.ProcessUtil.UnhandledExceptionsTerminateProcess)
                   {
                     throw;
                   }
                 }
                 finally
                 {
                   // Runs even when a handler throws, so the debug name set above never outlives
                   // the announcement.
                   UtilsLib.ThreadManager.ClearDebugName();
                 }
               });
    }

    private void OnSubscriptionStateChanged()
    {
      // Copied to a local so that a handler removed on another thread between the check and the
      // call cannot produce a null invocation.
      var handler = SubscriptionStateChanged;
      if (handler != null) handler(this, EventArgs.Empty);
    }
  }
}
