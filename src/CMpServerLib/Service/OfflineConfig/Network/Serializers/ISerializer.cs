/*
 * Contract for turning any typed value into bytes and back.
 */
namespace PRIRORA.OfflineConfig.Network.Serializers
{
  public interface ISerializer
  {
    byte[] SerializeToByteArray<T>(T data);

    T DeserializeFromByteArray<T>(byte[] bytes);
  }
}
