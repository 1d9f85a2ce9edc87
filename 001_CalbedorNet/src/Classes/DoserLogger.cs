/*
 * Holds a shared set of named integer values in mutable static fields, which any code in the
 * program can read. LoadConfiguraton overwrites them with one of two fixed sets. Call it before
 * reading the values: until then, the four pause and queue fields stay at zero.
 */
namespace Calbedor.Net.Classes;
internal class DoserLogger
{
  public static int EndOfLoad = 3072;
  public static int DoserWaiting = 3080;
  /// <summary>
  /// These four fields start at zero and get their values only from LoadConfiguraton. Every other
  /// field starts at the same value that case 0 assigns.
  /// </summary>
  public static int GlobalPauseSetSuccessfully = 0;
  public static int GlobalPauseResetSuccessfully = 0;
  public static int DoserGlobalPause = 0;
  public static int ResetDoserGlobal = 0;
  public static int OrderDoserNewQueueStart = 0;
  public static int DosersSpeeds = 3100;
  public static int SelectedBunker = 3136;
  public static int DosEnd = 3144;
  public static int DosWorking = 3152;
  public static int DosUnload = 3160;
  public static int DosEmpty = 3168;
  public static int ErrorFlags = 3176;
  public static int ErrorCodes = 3184;
  public static int DosOpen = 3208;
  public static int DoserWaitingFlagReset = 3336;
  public static int ErrorFlagReset = 3344;
  public static int VibrateDoser = 3352;
  public static int DischargeBunkerSelect = 3380;
  public static int StartDosing = 3388;
  public static int SecondSpeedAllow = 3396;
  public static int DoserMixNum = 3404;
        
  /// <summary>
  /// Picks a value set by index and assigns it to every field. An index other than 0 or 1 matches
  /// no case, so the fields keep what they held. Each call replaces the whole set, so the last call
  /// decides the values.
  /// </summary>
  public static void LoadConfiguraton(int index = 0)
  {
    switch (index)
    {
      case 0:
        EndOfLoad = 3072;
        DoserWaiting = 3080;
        DosersSpeeds = 3100;
        SelectedBunker = 3136;
        DosEnd = 3144;
        DosWorking = 3152;
        DosUnload = 3160;
        DosEmpty = 3168;
        ErrorFlags = 3176;
        ErrorCodes = 3184;
        DosOpen = 3208;
        GlobalPauseSetSuccessfully = 3260;
        GlobalPauseResetSuccessfully = 3270;
        DoserWaitingFlagReset = 3336;
        ErrorFlagReset = 3344;
        VibrateDoser = 3352;
        DischargeBunkerSelect = 3380;
        StartDosing = 3388;
        SecondSpeedAllow = 3396;
        DoserMixNum = 3404;
        DoserGlobalPause = 3426;
        ResetDoserGlobal = 3436;
        OrderDoserNewQueueStart = 3448;
        break;
      // Set 1 keeps some values from set 0, such as EndOfLoad at 3072 and DoserGlobalPause at
      // 3426. It moves others, for example DosersSpeeds from 3100 to 3102 and DosOpen from 3208 to
      // 3250.
      case 1:
        EndOfLoad = 3072;
        DoserWaiting = 3080;
        DosersSpeeds = 3102;
        SelectedBunker = 3142;
        DosEnd = 3150;
        DosWorking = 3160;
        DosUnload = 3170;
        DosEmpty = 3180;
        ErrorFlags = 3190;
        ErrorCodes = 3200;
        DosOpen = 3250;
        GlobalPauseSetSuccessfully = 3260;
        GlobalPauseResetSuccessfully = 3270;
        DoserWaitingFlagReset = 3336;
        ErrorFlagReset = 3346;
        VibrateDoser = 3356;
        DischargeBunkerSelect = 3380;
        StartDosing = 3390;
        SecondSpeedAllow = 3400;
        DoserMixNum = 3410;
        DoserGlobalPause = 3426;
        ResetDoserGlobal = 3436;
        OrderDoserNewQueueStart = 3448;
        break;
    }
  }
  public static void LogValues()
  {
  }
}
