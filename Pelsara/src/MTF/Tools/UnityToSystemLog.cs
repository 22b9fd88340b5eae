using System.Diagnostics;
using UnityEngine;

namespace Pelsara.MTF.Tools
{
  /// <summary>
  /// Copies every engine log message to the system's trace log.
  /// </summary>
  public static class UnityToSystemLog
  {
    private static bool isInitialized;

    public static void Initialize()
    {
      if (isInitialized)
      {
        return;
      }

      isInitialized = true;
      Application.logMessageReceived += OnLogMessageReceived;
    }

    private static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
      Trace.WriteLine(condition, type.ToString());
    }
  }
}
