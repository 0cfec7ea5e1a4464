/*
 * Carries a serialized configuration as raw bytes across the service boundary; ToString reports
 * the byte count, or "?" when null.
 */
using System.Runtime.Serialization;

namespace PRIRORA.OfflineConfig.Network.Data
{
  [DataContract]
  public class Memento
  {
    public Memento(byte[] dataBytes)
    {
      DataBytes = dataBytes;
    }

    [DataMember]
    public byte[] DataBytes { get; private set; }

    public override string ToString()
    {
      return string.Format("Len = {0}", DataBytes != null ? DataBytes.Length.ToString() : "?");
    }
  }
}
