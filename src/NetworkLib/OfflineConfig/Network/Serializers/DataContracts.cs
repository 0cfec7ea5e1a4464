/*
 * DataContractSerializer implementation of ISerializer. Unlike the XML version, it reports failure
 * through return values instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace PRIRORA.OfflineConfig.Network.Serializers
{
  public class DataContracts : ISerializer
  {
    #region ISerializer

    T ISerializer.DeserializeFromByteArray<T>(byte[] bytes)
    {
      try
      {
        using (var ms = new MemoryStream(bytes))
        {
          // T is registered as its own known type. The same construction is used for writing
          // below.
          var ser = new DataContractSerializer(typeof (T), new List<Type>{typeof(T)});
          return (T) ser.ReadObject(ms);
        }
      }
      catch (Exception)
      {
        // Any failure, including corrupt or null bytes, yields default(T), which is null for
        // reference types.
        return default(T);
      }
    }

    byte[] ISerializer.SerializeToByteArray<T>(T data)
    {
      try
      {
        using (var ms = new MemoryStream())
        {
          var ser = new DataContractSerializer(typeof (T), new List<Type> {typeof (T)});
          ser.WriteObject(ms, data);
          return ms.ToArray();
        }
      }
      catch (Exception)
      {
        // On failure this returns null rather than throwing, so MementoSerializer would wrap null
        // bytes in a Memento.
        return null;
      }
    }

    #endregion
  }
}
