// Stand-in for the maker's PRIRORA.NetworkDatabaseLib library: this machine's entry in the network, read from settings.
using System;

namespace PRIRORA.NetworkDatabaseLib
{
  public enum MachineRank
  {
    Primary,
    Secondary
  }

  public class NetworkGroupManager
  {
    public static readonly NetworkGroupManager Instance = new NetworkGroupManager();

    public string GetNetworkGroup()
    {
      return Setting("PRIRORA_NETWORK_GROUP", "Default");
    }

    public MachineRank GetMachineRank()
    {
      return (MachineRank) Enum.Parse(typeof (MachineRank), Setting("PRIRORA_MACHINE_RANK", "Primary"));
    }

    public int GetNetworkIndex()
    {
      return int.Parse(Setting("PRIRORA_NETWORK_INDEX", "0"));
    }

    public bool GetPartOfMainControlSurface()
    {
      return bool.Parse(Setting("PRIRORA_MAIN_CONTROL_SURFACE", "true"));
    }

    private static string Setting(string name, string defaultValue)
    {
      return Environment.GetEnvironmentVariable(name) ?? defaultValue;
    }
  }
}
