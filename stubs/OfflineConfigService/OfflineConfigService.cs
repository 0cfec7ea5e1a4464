// Stand-in for the audio server's offline-configuration service: a WCF service implementing IOfflineConfigService
// that records its subscriptions. It makes no calls back to its subscribers.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.ServiceModel;
using PRIRORA.NetworkConnectionManagerLib;
using PRIRORA.NetworkTypes;
using PRIRORA.OfflineConfig.Network.Data;

namespace PRIRORA.OfflineConfig.Network.Service
{
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
  public class OfflineConfigService : IOfflineConfigService
  {
    /// <summary>
    /// Every Subscribe received, in order: client id, data type and the subscriber's network info.
    /// </summary>
    public readonly ConcurrentQueue<Tuple<Guid, ClientDataType, NetworkInfo>> Subscriptions =
      new ConcurrentQueue<Tuple<Guid, ClientDataType, NetworkInfo>>();

    public void Subscribe(Guid clientId, ClientDataType clientDataType, NetworkInfo mSubscriberInfo)
    {
      Subscriptions.Enqueue(Tuple.Create(clientId, clientDataType, mSubscriberInfo));
      Trace.TraceInformation("Subscribe {0} {1} {2}", clientId, clientDataType, mSubscriberInfo);
    }

    public void KeepAlive()
    {
    }

    /// <summary>
    /// Opens the service at the address where the managed client looks for it on this machine's audio server.
    /// </summary>
    public ServiceHost Open()
    {
      var host = new ServiceHost(this);
      host.AddServiceEndpoint(typeof (IOfflineConfigService),
                              DefaultBindings.GetLargeMessageServiceBindings(),
                              ConnectionUtilities.GetServiceAddress(ConnectionUtilities.MyAudioServerType(),
                                                                    typeof (IOfflineConfigService).ToString()));
      host.Open();
      return host;
    }
  }
}
