/*
 * Registers the upgrade chain for stored model setups as one TypeConverter per step. Each step
 * pairs one revision's ModelSetup type with the next revision's ModelSetup type, plus the
 * SetupConverter class in that next revision's namespace. The 36 entries run in order from V1_0R0
 * to V1_0R36, and each entry's target type is the source type of the entry after it, so the chain
 * has no gaps. LatestSetupType names the final target. ConverterClassTypes lists the chain's
 * converter classes in the same order and is computed once from Converters when the class is
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.SetupHistoryConverter;
using ModelSetupHistory.V1_0R0;
using ModelSetupHistory.V1_0R1;
using ModelSetupHistory.V1_0R2;
using ModelSetupHistory.V1_0R3;
using ModelSetupHistory.V1_0R4;
using ModelSetupHistory.V1_0R5;
using ModelSetupHistory.V1_0R6;
using ModelSetupHistory.V1_0R7;
using ModelSetupHistory.V1_0R8;
using ModelSetupHistory.V1_0R9;
using ModelSetupHistory.V1_0R10;
using ModelSetupHistory.V1_0R11;
using ModelSetupHistory.V1_0R12;
using ModelSetupHistory.V1_0R13;
using ModelSetupHistory.V1_0R14;
using ModelSetupHistory.V1_0R15;
using ModelSetupHistory.V1_0R16;
using ModelSetupHistory.V1_0R17;
using ModelSetupHistory.V1_0R18;
using ModelSetupHistory.V1_0R19;
using ModelSetupHistory.V1_0R20;
using ModelSetupHistory.V1_0R21;
using ModelSetupHistory.V1_0R22;
using ModelSetupHistory.V1_0R23;
using ModelSetupHistory.V1_0R24;
using ModelSetupHistory.V1_0R25;
using ModelSetupHistory.V1_0R26;
using ModelSetupHistory.V1_0R27;
using ModelSetupHistory.V1_0R28;
using ModelSetupHistory.V1_0R29;
using ModelSetupHistory.V1_0R30;
using ModelSetupHistory.V1_0R31;
using ModelSetupHistory.V1_0R32;
using ModelSetupHistory.V1_0R33;
using ModelSetupHistory.V1_0R34;
using ModelSetupHistory.V1_0R35;
using ModelSetupHistory.V1_0R36;

namespace ModelSetupHistory
{
    /// <summary>
    /// Static field initializers run in the order they are written, so Converters must stay above
    /// ConverterClassTypes: if it were moved below, Select would run on a null list and the type
    /// initializer would throw. ConverterClassTypes is a separate list built at that moment, so
    /// entries added to Converters later do not appear in it. Its 36 items start with
    /// V1_0R1.SetupConverter and end with V1_0R36.SetupConverter. For example, the V1_0R8 entry
    /// names V1_0R9.SetupConverter, whose Convert takes a V1_0R8 setup and returns a V1_0R9 one.
    /// LatestSetupType equals the last entry's target, so the two change together.
    /// </summary>
    public static class Versions
    {
        /// <summary>
        /// Latest setup type.
        /// </summary>
        internal static readonly Type LatestSetupType = typeof(V1_0R36.Setup.ModelSetup);

        /// <summary>
        /// List of converters.
        /// </summary>
        public static readonly List<TypeConverter> Converters = new List<TypeConverter>
        {
            #region V1_0R0
            new TypeConverter(typeof(V1_0R0.Setup.ModelSetup),  typeof(V1_0R1.Setup.ModelSetup),  typeof(V1_0R1.SetupConverter)),
            #endregion V1_0R0

            #region V1_0R1
            new TypeConverter(typeof(V1_0R1.Setup.ModelSetup),  typeof(V1_0R2.Setup.ModelSetup),  typeof(V1_0R2.SetupConverter)),
            #endregion V1_0R1

            #region V1_0R2
            new TypeConverter(typeof(V1_0R2.Setup.ModelSetup),  typeof(V1_0R3.Setup.ModelSetup),  typeof(V1_0R3.SetupConverter)),
            #endregion V1_0R2

            #region V1_0R3
            new TypeConverter(typeof(V1_0R3.Setup.ModelSetup),  typeof(V1_0R4.Setup.ModelSetup),  typeof(V1_0R4.SetupConverter)),
            #endregion V1_0R3

            #region V1_0R4
            new TypeConverter(typeof(V1_0R4.Setup.ModelSetup),  typeof(V1_0R5.Setup.ModelSetup),  typeof(V1_0R5.SetupConverter)),
            #endregion V1_0R4

            #region V1_0R5
            new TypeConverter(typeof(V1_0R5.Setup.ModelSetup),  typeof(V1_0R6.Setup.ModelSetup),  typeof(V1_0R6.SetupConverter)),
            #endregion V1_0R5

            #region V1_0R6
            new TypeConverter(typeof(V1_0R6.Setup.ModelSetup),  typeof(V1_0R7.Setup.ModelSetup),  typeof(V1_0R7.SetupConverter)),
            #endregion V1_0R6

            #region V1_0R7
            new TypeConverter(typeof(V1_0R7.Setup.ModelSetup),  typeof(V1_0R8.Setup.ModelSetup),  typeof(V1_0R8.SetupConverter)),
            #endregion V1_0R7

            #region V1_0R8
            new TypeConverter(typeof(V1_0R8.Setup.ModelSetup),  typeof(V1_0R9.Setup.ModelSetup),  typeof(V1_0R9.SetupConverter)),
            #endregion V1_0R8

            #region V1_0R9
            new TypeConverter(typeof(V1_0R9.Setup.ModelSetup),  typeof(V1_0R10.Setup.ModelSetup),  typeof(V1_0R10.SetupConverter)),
            #endregion V1_0R9

            #region V1_0R10
            new TypeConverter(typeof(V1_0R10.Setup.ModelSetup),  typeof(V1_0R11.Setup.ModelSetup),  typeof(V1_0R11.SetupConverter)),
            #endregion V1_0R10
            #region V1_0R11
            new TypeConverter(typeof(V1_0R11.Setup.ModelSetup),  typeof(V1_0R12.Setup.ModelSetup),  typeof(V1_0R12.SetupConverter)),
            #endregion V1_0R11

            #region V1_0R12
            new TypeConverter(typeof(V1_0R12.Setup.ModelSetup),  typeof(V1_0R13.Setup.ModelSetup),  typeof(V1_0R13.SetupConverter)),
            #endregion V1_0R12

            #region V1_0R13
            new TypeConverter(typeof(V1_0R13.Setup.ModelSetup),  typeof(V1_0R14.Setup.ModelSetup),  typeof(V1_0R14.SetupConverter)),
            #endregion V1_0R13

            #region V1_0R14
            new TypeConverter(typeof(V1_0R14.Setup.ModelSetup),  typeof(V1_0R15.Setup.ModelSetup),  typeof(V1_0R15.SetupConverter)),
            #endregion V1_0R14

            #region V1_0R15
            new TypeConverter(typeof(V1_0R15.Setup.ModelSetup),  typeof(V1_0R16.Setup.ModelSetup),  typeof(V1_0R16.SetupConverter)),
            #endregion V1_0R15

            #region V1_0R16
            new TypeConverter(typeof(V1_0R16.Setup.ModelSetup),  typeof(V1_0R17.Setup.ModelSetup),  typeof(V1_0R17.SetupConverter)),
            #endregion V1_0R16

            #region V1_0R17
            new TypeConverter(typeof(V1_0R17.Setup.ModelSetup),  typeof(V1_0R18.Setup.ModelSetup),  typeof(V1_0R18.SetupConverter)),
            #endregion V1_0R17

            #region V1_0R18
            new TypeConverter(typeof(V1_0R18.Setup.ModelSetup),  typeof(V1_0R19.Setup.ModelSetup),  typeof(V1_0R19.SetupConverter)),
            #endregion V1_0R18

            #region V1_0R19
            new TypeConverter(typeof(V1_0R19.Setup.ModelSetup),  typeof(V1_0R20.Setup.ModelSetup),  typeof(V1_0R20.SetupConverter)),
            #endregion V1_0R19

            #region V1_0R20
            new TypeConverter(typeof(V1_0R20.Setup.ModelSetup),  typeof(V1_0R21.Setup.ModelSetup),  typeof(V1_0R21.SetupConverter)),
            #endregion V1_0R20

            #region V1_0R21
            new TypeConverter(typeof(V1_0R21.Setup.ModelSetup),  typeof(V1_0R22.Setup.ModelSetup),  typeof(V1_0R22.SetupConverter)),
            #endregion V1_0R21

            #region V1_0R22
            new TypeConverter(typeof(V1_0R22.Setup.ModelSetup),  typeof(V1_0R23.Setup.ModelSetup),  typeof(V1_0R23.SetupConverter)),
            #endregion V1_0R22

            #region V1_0R23
            new TypeConverter(typeof(V1_0R23.Setup.ModelSetup),  typeof(V1_0R24.Setup.ModelSetup),  typeof(V1_0R24.SetupConverter)),
            #endregion V1_0R23

            #region V1_0R24
            new TypeConverter(typeof(V1_0R24.Setup.ModelSetup),  typeof(V1_0R25.Setup.ModelSetup),  typeof(V1_0R25.SetupConverter)),
            #endregion V1_0R24

            #region V1_0R25
            new TypeConverter(typeof(V1_0R25.Setup.ModelSetup),  typeof(V1_0R26.Setup.ModelSetup),  typeof(V1_0R26.SetupConverter)),
            #endregion V1_0R25

            #region V1_0R26
            new TypeConverter(typeof(V1_0R26.Setup.ModelSetup),  typeof(V1_0R27.Setup.ModelSetup),  typeof(V1_0R27.SetupConverter)),
            #endregion V1_0R26

            #region V1_0R27
            new TypeConverter(typeof(V1_0R27.Setup.ModelSetup),  typeof(V1_0R28.Setup.ModelSetup),  typeof(V1_0R28.SetupConverter)),
            #endregion V1_0R27

            #region V1_0R28
            new TypeConverter(typeof(V1_0R28.Setup.ModelSetup),  typeof(V1_0R29.Setup.ModelSetup),  typeof(V1_0R29.SetupConverter)),
            #endregion V1_0R28

            #region V1_0R29
            new TypeConverter(typeof(V1_0R29.Setup.ModelSetup),  typeof(V1_0R30.Setup.ModelSetup),  typeof(V1_0R30.SetupConverter)),
            #endregion V1_0R29

            #region V1_0R30
            new TypeConverter(typeof(V1_0R30.Setup.ModelSetup),  typeof(V1_0R31.Setup.ModelSetup),  typeof(V1_0R31.SetupConverter)),
            #endregion V1_0R30

            #region V1_0R31
            new TypeConverter(typeof(V1_0R31.Setup.ModelSetup),  typeof(V1_0R32.Setup.ModelSetup),  typeof(V1_0R32.SetupConverter)),
            #endregion V1_0R31

            #region V1_0R32
            new TypeConverter(typeof(V1_0R32.Setup.ModelSetup),  typeof(V1_0R33.Setup.ModelSetup),  typeof(V1_0R33.SetupConverter)),
            #endregion V1_0R32

            #region V1_0R33
            new TypeConverter(typeof(V1_0R33.Setup.ModelSetup),  typeof(V1_0R34.Setup.ModelSetup),  typeof(V1_0R34.SetupConverter)),
            #endregion V1_0R33

            #region V1_0R34
            new TypeConverter(typeof(V1_0R34.Setup.ModelSetup),  typeof(V1_0R35.Setup.ModelSetup),  typeof(V1_0R35.SetupConverter)),
            #endregion V1_0R34

            #region V1_0R35
            new TypeConverter(typeof(V1_0R35.Setup.ModelSetup),  typeof(V1_0R36.Setup.ModelSetup),  typeof(V1_0R36.SetupConverter)),
            #endregion V1_0R35

        };

        /// <summary>
        /// List of converter class types.
        /// </summary>
        public static readonly IReadOnlyList<Type> ConverterClassTypes = Converters.Select(c => c.ConverterClassType).ToList();
    }
}
