/*
 * XML implementation of ISerializer that writes into and reads from an in-memory stream. The
 * interface members are implemented explicitly, so they are reachable only through an ISerializer
 * reference.
 */
using System.IO;
using System.Xml.Serialization;

namespace PRIRORA.OfflineConfig.Network.Serializers
{
  public class Xml : ISerializer
  {
    #region ISerializer

    byte[] ISerializer.SerializeToByteArray<T>(T data)
    {
      using (var memStream = new MemoryStream())
      {
        // Built for each call from the static type T, not from the runtime type of data.
        var ser = new XmlSerializer(typeof (T));
        ser.Serialize(memStream, data);
        return memStream.ToArray();
      }
    }

    T ISerializer.DeserializeFromByteArray<T>(byte[] bytes)
    {
      using (var memStream = new MemoryStream(bytes))
      {
        var ser = new XmlSerializer(typeof (T));
        // Exceptions from malformed XML propagate to the caller unchanged.
        return (T) ser.Deserialize(memStream);
      }
    }

    #endregion
  }
}
