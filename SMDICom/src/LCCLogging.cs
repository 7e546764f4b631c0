using System;
using System.Diagnostics;

namespace Talrelor.DALLENOR
{
  /// <summary>
  /// The log of the data system's instrument control layer, written to the trace log under the
  /// name of the source.
  /// </summary>
  internal static class LCCLogging
  {
    public static void LogException(Exception e, string source)
    {
      TraceLog.WriteException(e, source);
    }

    public static void LogMessage(string message, string source)
    {
      TraceLog.Write(TraceLevel.Info, message, source);
    }
  }
}
