// Stand-in for the maker's PRIRORA.NetworkUtils library.
using System.ServiceModel;

namespace PRIRORA.NetworkUtils.Platform
{
  [ServiceContract]
  public interface IKeepAlive
  {
    [OperationContract]
    void KeepAlive();
  }
}
