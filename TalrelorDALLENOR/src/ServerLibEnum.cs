/*
 * Holds two sets of instrument enums. Those nested in ServerLibEnum carry explicit numbers, with
 * alias members sharing a number where two spellings exist. The same-named enums declared directly
 * in the namespace number their members from 0 in declaration order. Because the two sets number
 * some members differently, a value cast from one to the other by its number can land on a
 * different member.
 */
namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// Values of the sample manager's device driver; each is sent to it as its number. Where the
    /// console and the server spell a value differently, both names stand for one number.
    /// </summary>
    public static class ServerLibEnum
    {
        /// <summary>
        /// Numbered 0 to 3 like the plain MotorLocations, so these two agree member for member.
        /// </summary>
        public enum MotorLocations
        {
            Down = 0,
            Up = 1,
            Park = 2,
            Purge = 3
        }

        public enum ZPrimeAxisLocations
        {
            Home = 0,
            Down = 1,
            Up = 2
        }

        public enum XAxisLocations
        {
            Home = 0,
            Left = 1,
            Right = 2
        }

        public enum InjectValvePosition
        {
            Inject = 1,
            Load = 2,
            Wash = 3,
            Waste = 4,
            /// <summary>
            /// Aliases: InjectValvePosition_Inject is 1 and InjectValvePosition_Load is 2, the same
            /// numbers as Inject and Load.
            /// </summary>
            InjectValvePosition_Inject = Inject,
            InjectValvePosition_Load = Load
        }

        public enum SampleSyringeValvePosition
        {
            /// <summary>
            /// Zero is taken by an unknown value here, which pushes Needle to 1. In the plain
            /// SampleSyringeValvePosition, Needle is 0.
            /// </summary>
            SampleSyringeValvePosition_Unknown = 0,
            Needle = 1,
            Wash = 2,
            Waste = 3,
            Closed = 4,
            SampleSyringeValvePosition_Needle = Needle,
            SampleSyringeValvePosition_Wash = Wash,
            /// <summary>
            /// This alias is spelled Pump but carries the number of Waste, 3.
            /// </summary>
            SampleSyringeValvePosition_Pump = Waste
        }

        public enum NeedlePosition
        {
        }

        public enum NeedleType
        {
            Stainless = 0,
            Peek = 1,
            PeekSil = 2
        }

        public enum SampleSyringeSizes
        {
            /// <summary>
            /// Only the first member is numbered. The rest follow at 1 through 8, so Syr10000uL is
            /// 8, the same as in the plain SampleSyringeSizes.
            /// </summary>
            Syr25uL = 0,
            Syr50uL,
            Syr100uL,
            Syr250uL,
            Syr500uL,
            Syr1000uL,
            Syr2500uL,
            Syr5000uL,
            Syr10000uL
        }

        public enum PreheaterSet
        {
            NoActivePreheater = 0,
            ActivePreheater = 1
        }

        public enum SMSwitches
        {
        }

        public enum ProductId
        {
            /// <summary>
            /// Numbering starts at 2. A cast of 0 or 1 names no member, so it prints as the bare
            /// number.
            /// </summary>
            SmXYPID = 2,
            SmXYNano = 3,
            SMCPSystemFL = 4,
            SMCPSystemDI = 5,
            SMCPSystemBioFL = 6,
            SMCPSystemBioDI = 7,
            SMCPSystemNanoFL = 8,
            SMHDX = 9
        }

        /// <summary>
        /// The column module; the numbers are those of the configuration's ColumnModuleSelection
        /// (for example ColumnHeaterActive_3).
        /// </summary>
        public enum ColumnModuleType
        {
            /// <summary>
            /// The only negative value, kept apart from the three names that share 0.
            /// </summary>
            Unknown = -1,
            ColumnModuleSelectionNone = 0,
            ColumnModuleNotInstalled_0 = ColumnModuleSelectionNone,
            UnknownColModule = ColumnModuleSelectionNone,
            CM2D = 1,
            /// <summary>
            /// Each module has two spellings with one number. For example, CM2D and
            /// ColumnModuleType_Columns_2_x_50mm are both 1.
            /// </summary>
            ColumnModuleType_Columns_2_x_50mm = CM2D,
            AllianceTypeHeaterCooler = 2,
            AllianceTypeHeaterCooler_2 = AllianceTypeHeaterCooler,
            TwoPositionVisable = 3,
            ColumnHeaterActive_3 = TwoPositionVisable,
            TwoPositionClosed = 4,
            ColumnHeater30Active_4 = TwoPositionClosed
        }

        public enum ECordStates
        {
            off = 0,
            reading = 1,
            not_reading = 2,
            error = 3
        }
    }

    public enum MotorLocations
    {
        Down,
        Up,
        Park,
        Purge
    }

    public enum ZPrimeAxisLocations
    {
        Home,
        Down,
        Up
    }

    public enum XAxisLocations
    {
        Home,
        Left,
        Right
    }

    /// <summary>
    /// Declaration order gives Inject 0, Wash 1, Load 2 and Waste 3. Only Load has the same number
    /// as its nested counterpart.
    /// </summary>
    public enum InjectValvePosition
    {
        Inject,
        Wash,
        Load,
        Waste
    }

    public enum NeedleType
    {
        Stainless,
        Peek,
        PeekSil
    }

    /// <summary>
    /// Needle 0, Wash 1, Waste 2, Closed 3: each is one below its member in
    /// ServerLibEnum.SampleSyringeValvePosition.
    /// </summary>
    public enum SampleSyringeValvePosition
    {
        Needle,
        Wash,
        Waste,
        Closed
    }

    public enum SampleSyringeSizes
    {
        Syr25uL,
        Syr50uL,
        Syr100uL,
        Syr250uL,
        Syr500uL,
        Syr1000uL,
        Syr2500uL,
        Syr5000uL,
        Syr10000uL
    }

    public enum SampleOrganizerAxis
    {
    }

    public enum SampleOrganizerSensor
    {
    }

    /// <summary>
    /// Numbered explicitly from 0, which matches default numbering.
    /// </summary>
    public enum Axes
    {
        X = 0,
        Y = 1,
        ZPrime = 2
    }

    public enum LeakDetectorState
    {
        /// <summary>
        /// Leak is 0, so a zero-initialised LeakDetectorState reads Leak.
        /// </summary>
        Leak,
        NoLeak,
        NotPresent,
        HwNotSupported
    }

    public enum LeakDetectorConfig
    {
        Disabled,
        Enabled
    }

    /// <summary>
    /// State of an instrument's startup.
    /// </summary>
    public enum StState
    {
        /// <summary>
        /// Idle is 0, so a zero-initialised StState reads Idle.
        /// </summary>
        Idle,
        Busy,
        Error
    }

    public enum SystemRole
    {
        None
    }
}
