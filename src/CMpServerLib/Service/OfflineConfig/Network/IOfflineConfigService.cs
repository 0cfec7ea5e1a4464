using System;
using System.ServiceModel;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.OfflineConfig.Network.Data;

namespace PRIRORA.OfflineConfig.Network
{
  /// <summary>
  /// CallbackContract makes this duplex: after Subscribe, the service calls
  /// IOfflineConfigServiceCallback on the subscriber's channel.
  /// </summary>
  [ServiceContract(Namespace = "http://PRIRORA.OfflineConfigService",
    Name = "OfflineConfigService",
    CallbackContract = typeof (IOfflineConfigServiceCallback))]
  public interface IOfflineConfigService : IKeepAlive
  {
    /// <summary>
    /// The connector sends this once per connection, carrying its per-instance id, data type and
    /// network info.
    /// </summary>
    [OperationContract]
    void Subscribe(Guid clientId, ClientDataType clientDataType, NetworkInfo mSubscriberInfo);
  }

  /// <summary>
  /// Each operation runs on the subscriber when the service calls back over the duplex channel.
  /// </summary>
  public interface IOfflineConfigServiceCallback
  {
    /// <summary>
    /// Called when configurations are received from another target.
    /// </summary>
    /// <param name="data">The actual configurations.</param>
    [OperationContract]
    bool Import(Memento data);

    /// <summary>
    /// Called when the remote needs the configurations from this target.
    /// </summary>
    /// <returns>The configurations as Memento.</returns>
    [OperationContract]
    Memento Export();

    /// <summary>
    /// Gets the name for the configuration.
    /// </summary>
    [OperationContract]
    string GetName();

    /// <summary>
    /// Gets the default file extension for the configuration.
    /// </summary>
    [OperationContract]
    string GetFileExtension();
  }
}
