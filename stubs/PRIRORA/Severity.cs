// Stand-in for the maker's PRIRORA.Severity library.
using System.Diagnostics;

namespace PRIRORA.Severity
{
  public class SeverityTraceSource : TraceSource
  {
    public SeverityTraceSource(string name, SourceLevels level) : base(name, level)
    {
    }
  }
}
