/*
 * Tests MementoSerializer with both serializer kinds. Settings must survive a Serialize and
 * Deserialize round trip. On bytes it can't read, the Xml kind must trace and rethrow, while the
 * DataContracts kind must give null instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using PRIRORA.OfflineConfig.Network.Data;
using PRIRORA.OfflineConfig.Network.Serializers;
using Xunit;

namespace Tests
{
  public class Settings
  {
    public string Name { get; set; }
    public int[] Channels { get; set; }
  }

  public class MementoSerializerTests
  {
    /// <summary>
    /// Exists only to expose the base class's static s_trace, so a test can attach a listener to
    /// it.
    /// </summary>
    private class TracedSerializer : MementoSerializer
    {
      public TracedSerializer() : base(new Xml())
      {
      }

      public static TraceSource Trace
      {
        get { return s_trace; }
      }
    }

    [Theory]
    [InlineData(typeof (Xml))]
    [InlineData(typeof (DataContracts))]
    public void SettingsComeBackFromTheirMemento(Type serializerType)
    {
      var serializer = new MementoSerializer((ISerializer) Activator.CreateInstance(serializerType));

      var memento = serializer.Serialize(new Settings {Name = "Stage", Channels = new[] {1, 2}});
      var settings = serializer.Deserialize<Settings>(memento);

      Assert.Equal("Stage", settings.Name);
      Assert.Equal(new[] {1, 2}, settings.Channels);
    }

    [Fact]
    public void XmlTracesAndRethrowsBytesThatAreNotItsXml()
    {
      var log = new StringWriter();
      TracedSerializer.Trace.Listeners.Add(new TextWriterTraceListener(log));

      Assert.Throws<InvalidOperationException>(
        () => new TracedSerializer().Deserialize<Settings>(new Memento(Encoding.UTF8.GetBytes("<Other/>"))));
      Assert.Contains("Deserialize caught exception", log.ToString());
    }

    [Fact]
    public void DataContractsFallBackToDefaultAndToNullBytes()
    {
      var serializer = new MementoSerializer(new DataContracts());

      Assert.Null(serializer.Deserialize<Settings>(new Memento(Encoding.UTF8.GetBytes("not xml"))));
      // Serializing the MementoSerializer itself must give a Memento whose DataBytes is null, not
      // an exception.
      Assert.Null(serializer.Serialize(serializer).DataBytes);
    }
  }
}
