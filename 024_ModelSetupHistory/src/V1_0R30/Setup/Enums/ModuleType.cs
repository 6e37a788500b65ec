namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// Module kinds with explicit ulong codes, so reordering members does not change their values.
  /// Unknown is 0, and every other code lies between 65537 and 65663. The codes are not in
  /// declaration order; for example, 65662 is listed before 65568.
  /// </summary>
  public enum ModuleType : ulong {
    Unknown             = 0,
    PA_16x128           = 65537,
    UT8                 = 65540,
    PA_32x128           = 65546,
    PA_16x16            = 65548,
    PAG3_32x128         = 65554,
    PA_16x64            = 65555,
    PAG3_16x128         = 65556,
    PAG3_16x64          = 65557,
    UTG3_2C_EQUG108     = 65558,
    PAG3_16x64_EQUG109  = 65559,
    UTG3_1C_EQAG121     = 65560,
    PAG3_32x128PR       = 65561,
    PA_16x16M           = 65662,
    PA_16x64M           = 65663,
    Freedom_32x128      = 65568,
    Freedom_16x128      = 65570,
    Freedom_16x64       = 65571,
    Freedom_64x128      = 65576,
    DuetM1_64x256       = 65577,
    Freedom_32x64       = 65578,
    Freedom_UT          = 65572,
    Orion_16x64         = 65581,
    Orion_16x128        = 65582,
    Orion_32x64         = 65583,
    Orion_32x128        = 65584,
    Orion_64x128        = 65585
  }
}
