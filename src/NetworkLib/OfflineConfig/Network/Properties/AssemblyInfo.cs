using System;

namespace OfflineConfig.Network
{
  internal class AssemblyInfoAttribute : Attribute
  {
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
