/*
 * Immutable data contract describing a subscriber's network position: group, machine rank, index
 * and whether it belongs to the main control surface. The connector builds it once and sends it
 * with Subscribe.
 */
using System.Runtime.Serialization;
using PRIRORA.NetworkDatabaseLib;

namespace PRIRORA.OfflineConfig.Network.Data
{
  [DataContract]
  public class NetworkInfo
  {
    public NetworkInfo(
      string netGroup,
      MachineRank rank,
      int netIndex,
      bool partOfMainSurf)
    {
      NetworkGroup = netGroup;
      Rank = rank;
      NetworkIndex = netIndex;
      PartOfMainCtrlSurface = partOfMainSurf;
    }

    [DataMember]
    public string NetworkGroup { get; private set; }

    [DataMember]
    public MachineRank Rank { get; private set; }

    [DataMember]
    public int NetworkIndex { get; private set; }

    [DataMember]
    public bool PartOfMainCtrlSurface { get; private set; }

    public override string ToString()
    {
      // One-line form for logs, such as "Group=G Rank=R Idx=2 MainSurf=True".
      return string.Format("Group={0} Rank={1} Idx={2} MainSurf={3}", NetworkGroup, Rank, NetworkIndex, PartOfMainCtrlSurface);
    }
  }
}
