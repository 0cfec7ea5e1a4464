using System;
using System.Linq;
using System.Threading;
using PRIRORA.NetworkTypes;
using PRIRORA.OfflineConfig.Network;
using PRIRORA.OfflineConfig.Network.Client;
using PRIRORA.OfflineConfig.Network.Data;
using PRIRORA.OfflineConfig.Network.Service;
using Xunit;

namespace Tests
{
  public class OfflineConfigServiceCallbackConnectorTests
  {
    private static readonly TimeSpan s_timeout = TimeSpan.FromSeconds(10);

    private class Callback : IOfflineConfigServiceCallback
    {
      public bool Import(Memento data) { throw new NotSupportedException(); }
      public Memento Export() { throw new NotSupportedException(); }
      public string GetName() { return "Routing"; }
      public string GetFileExtension() { return ".routing"; }
    }

    [Fact]
    public void SubscribesWithThisMachinesNetworkInfoAndAgainWhenTheServiceIsBack()
    {
      // GetServiceAddress reads PRIRORA_ plus the uppercased component name, here
      // PRIRORA_AUDIOSERVER, so host and client both use port 8741 instead of the default 8731.
      Environment.SetEnvironmentVariable("PRIRORA_AUDIOSERVER", "net.tcp://localhost:8741/");
      Environment.SetEnvironmentVariable("PRIRORA_NETWORK_GROUP", "Studio");
      Environment.SetEnvironmentVariable("PRIRORA_MACHINE_RANK", "Secondary");
      Environment.SetEnvironmentVariable("PRIRORA_NETWORK_INDEX", "3");
      Environment.SetEnvironmentVariable("PRIRORA_MAIN_CONTROL_SURFACE", "false");
      var service = new OfflineConfigService();
      var host = service.Open();
      var stateChanges = new SemaphoreSlim(0);

      var connector = new OfflineConfigServiceCallbackConnector(new Callback(), ClientDataType.Routing);
      connector.SubscriptionStateChanged += (sender, args) => stateChanges.Release();

      Assert.True(stateChanges.Wait(s_timeout));
      Assert.True(connector.IsSubscribed);
      var subscription = Assert.Single(service.Subscriptions);
      Assert.Equal(ClientDataType.Routing, subscription.Item2);
      // Comes from the settings above: "Secondary" parses to MachineRank.Secondary, and "false"
      // parses to a bool that prints as False.
      Assert.Equal("Group=Studio Rank=Secondary Idx=3 MainSurf=False", subscription.Item3.ToString());
      var reached = false;
      // AccessService runs the action only while a channel is open, so reached proves the
      // connection is live.
      connector.ServiceAccessor.AccessService(s => { s.KeepAlive(); reached = true; });
      Assert.True(reached);

      host.Abort();
      Assert.True(stateChanges.Wait(s_timeout));
      Assert.False(connector.IsSubscribed);

      // The new host wraps the same service instance, so Subscriptions still holds the first entry
      // and resubscribing adds another one with the same client id.
      host = service.Open();
      Assert.True(stateChanges.Wait(s_timeout));
      Assert.True(connector.IsSubscribed);
      Assert.Equal(subscription.Item1, service.Subscriptions.Last().Item1);
      host.Abort();
    }
  }
}
