/*
 * Wraps an ISerializer so typed configuration objects become Mementos and back. Any failure is
 * traced and then rethrown to the caller.
 */
using System;
using System.Diagnostics;
using PRIRORA.OfflineConfig.Network.Data;
using PRIRORA.Severity;

namespace PRIRORA.OfflineConfig.Network.Serializers
{
  public class MementoSerializer
  {
    /// <summary>
    /// Shared by all instances, and only warnings and worse are emitted.
    /// </summary>
    protected static readonly SeverityTraceSource s_trace = new SeverityTraceSource("MementoSerializer", SourceLevels.Warning);

    private readonly ISerializer m_serializer;

    public MementoSerializer(ISerializer serializer)
    {
      m_serializer = serializer;
    }

    public Memento Serialize<T>(T data)
    {
      try
      {
        return new Memento(m_serializer.SerializeToByteArray(data));
      }
      catch (Exception e)
      {
        // The original exception is rethrown unchanged after tracing, so callers still see the
        // failure.
        s_trace.TraceEvent(TraceEventType.Error, 0, "Serialize caught exception {0}", e);
        throw;
      }
    }

    public T Deserialize<T>(Memento memento)
    {
      try
      {
        // A null memento also ends up here, because reading DataBytes then throws and is traced
        // like any other error.
        return m_serializer.DeserializeFromByteArray<T>(memento.DataBytes);
      }
      catch (Exception e)
      {
        s_trace.TraceEvent(TraceEventType.Error, 0, "Deserialize caught exception {0}", e);
        throw;
      }
    }
  }
}
