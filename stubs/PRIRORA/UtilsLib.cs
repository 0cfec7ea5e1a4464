// Stand-in for the maker's PRIRORA.UtilsLib library.
using System;

namespace PRIRORA.UtilsLib
{
  public interface IAccessesService<T>
  {
    void AccessService(Action<T> action);
  }

  public static class ThreadManager
  {
    [ThreadStatic] private static string s_debugName;

    public static void AddAndSetDebugName(string name)
    {
      s_debugName = name;
    }

    public static void ClearDebugName()
    {
      s_debugName = null;
    }
  }

  public static class ProcessUtil
  {
    public static bool UnhandledExceptionsTerminateProcess { get; set; }
  }
}
