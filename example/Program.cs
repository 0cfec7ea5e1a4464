using System;
using System.Threading;
using PRIRORA.NetworkTypes;
using PRIRORA.OfflineConfig.Network;
using PRIRORA.OfflineConfig.Network.Client;
using PRIRORA.OfflineConfig.Network.Data;
using PRIRORA.OfflineConfig.Network.Serializers;
using PRIRORA.OfflineConfig.Network.Service;

namespace Example
{
  public class MixerSettings
  {
    public string Name { get; set; }
    public double Gain { get; set; }
  }

  /// <summary>
  /// What a caller of the library writes: its configuration going out through Export and coming in through Import.
  /// </summary>
  public class MixerConfiguration : IOfflineConfigServiceCallback
  {
    /// <summary>
    /// Turns MixerSettings into XML inside a Memento and back; Export and Import share this one
    /// instance.
    /// </summary>
    private readonly MementoSerializer m_serializer = new MementoSerializer(new Xml());

    public MixerSettings Settings = new MixerSettings {Name = "Main mix", Gain = -6.5};

    public bool Import(Memento data)
    {
      Settings = m_serializer.Deserialize<MixerSettings>(data);
      return true;
    }

    public Memento Export()
    {
      return m_serializer.Serialize(Settings);
    }

    public string GetName()
    {
      return "Mixer";
    }

    public string GetFileExtension()
    {
      return ".mixer";
    }
  }

  public static class Program
  {
    public static void Main()
    {
      var service = new OfflineConfigService();
      var host = service.Open();
      var configuration = new MixerConfiguration();
      var subscribed = new ManualResetEventSlim();
      var connector = new OfflineConfigServiceCallbackConnector(configuration, ClientDataType.Mixer);
      connector.SubscriptionStateChanged += (sender, args) => subscribed.Set();

      // Wait returns false if no event comes within 10 seconds, and that result is ignored, so
      // IsSubscribed below is what shows whether subscribing succeeded.
      subscribed.Wait(TimeSpan.FromSeconds(10));
      Console.WriteLine("Subscribed: {0}", connector.IsSubscribed);
      foreach (var subscription in service.Subscriptions)
      {
        Console.WriteLine("Service recorded: client {0}, {1}, {2}", subscription.Item1, subscription.Item2, subscription.Item3);
      }

      var memento = configuration.Export();
      Console.WriteLine("{0} ({1}) exported: {2}", configuration.GetName(), configuration.GetFileExtension(), memento);
      // Clearing Settings shows that Import replaces the object with one rebuilt from the Memento.
      configuration.Settings = null;
      configuration.Import(memento);
      Console.WriteLine("Imported: {0}, gain {1}", configuration.Settings.Name, configuration.Settings.Gain);
      host.Abort();
    }
  }
}
