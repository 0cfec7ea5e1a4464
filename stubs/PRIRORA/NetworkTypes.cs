// Stand-in for the maker's PRIRORA.NetworkTypes library.
namespace PRIRORA.NetworkTypes
{
  public enum NetworkComponentType
  {
    AudioServer
  }

  public enum ClientDataType
  {
    Mixer,
    Routing
  }
}
