namespace SetADPTempCoeff
{
    /// <summary>
    /// BOOLE = 0
    /// </summary>
    public enum BOOLE : int
    {
        /// <summary>
        /// Numeric values are sent on the wire, so they must stay 0 and 1.
        /// </summary>
        FALSE = 0,
        TRUE = 1,
    }

    /// <summary>
    /// AUT_POSMODE = 0201
    /// </summary>
    public enum AUT_POSMODE : int
    {
        AUT_NORMAL = 0,  // normal mode, standard deviation 3 mgon
        AUT_PRECISE = 1,  // precise mode, standard deviation 0.15 mgon (patents pending)
        AUT_FAST = 2,  // fast mode,  standard deviation 3 mgon
        AUT_FAST_EL = 3,  // fast mode,  reduced V-angle precision (standard deviation 3 mgon)
    }

    /// <summary>
    /// AUT_ATRMODE = 0202
    /// </summary>
    public enum AUT_ATRMODE : int
    {
        AUT_POSITION = 0,   // positioning on horizontal cross-hair
        AUT_TARGET = 1,   // positioning on target
    }

    /// <summary>
    /// COM_BAUD_RATE = 1044
    /// </summary>
    public enum COM_BAUD_RATE : int
    {
        /// <summary>
        /// Values are indices, not baud rates; 0 means 19200 baud.
        /// </summary>
        COM_BAUD_19200 = 0,
        COM_BAUD_38400 = 1,
        COM_BAUD_57600 = 2,
        COM_BAUD_115200 = 3,
    }

    /// <summary>
    /// COM_FORMAT = 93
    /// </summary>
    public enum COM_FORMAT : int
    {
        COM_ASCII = 0,
        COM_BINARY = 1,
    }

    /// <summary>
    /// COM_PORT = 1043 deprecated use COM_FORMAT instead
    /// </summary>
    public enum COM_PORT : int
    {
        /// <summary>
        /// Zero-based: COM_1 is sent as 0, unlike the port number given to CommPort.CreateAndOpen.
        /// </summary>
        COM_1 = 0,
        COM_2 = 1,
        COM_3 = 2,
        COM_4 = 3,
    }

    /// <summary>
    /// ON_OFF_TYPE = 1001
    /// </summary>
    public enum ON_OFF_TYPE : int
    {
        OFF = 0,
        ON = 1,
    }

    /// <summary>
    /// TMC_INCLINE_MODE = 2003
    /// </summary>
    public enum TMC_INCLINE_MODE : int
    {
        TMC_INC_FAST = 0,  // not available
        TMC_INC_NORMAL = 1,  // stnd measurement time (200ms), increased accuracy
        TMC_INC_LONG = 2,  // long measurement time (1s)
        TMC_INC_PLANE = 3,  // only for calibrate inc sensor
    }

    /// <summary>
    /// TMC_SCN_INCLINE_PRG = 2025
    /// </summary>
    public enum TMC_SCN_INCLINE_PRG : int
    {
        TILT_MODE_RAW = 0, // Tilt-sensor combined with raw angles
        TILT_MODE_ORI = 1, // Tilt-sensor combined with orientated angles
        TILT_MODE_ORI_AZ0 = 2, // Tilt-sensor combined orientated angles with pseudo-orientated angles
        /// <summary>
        /// Values 3 and 4 are not defined; sending them is not covered by this enum.
        /// </summary>
        TILT_MODE_AUTO = 5, // automatic, only for 2276 available
    }

    /// <summary>
    /// SB_STATUS = 6034
    /// </summary>
    public enum SB_STATUS : int
    {
        SB_READY = 0, // Ready
        SB_HW_FAILURE = 1, // No instrument detected
        SB_SCANNING = 2, // Scanning
        SB_PAUSE_SCAN = 3, // Scan in paused
        SB_HALT_SCAN = 4, // Scan is halted
        SB_SCAN_ERROR = 5, // Scan error 
        SB_WFD_ERROR = 6, // WFD error
    }

    /// <summary>
    /// MOT_SC_ANGLE_MODE = 9200
    /// </summary>
    public enum MOT_SC_ANGLE_MODE : int
    {
        /// <summary>
        /// The enum values are sent as integers; their order from most to least corrected must not
        /// be renumbered.
        /// </summary>
        MOT_CORRECTED = 0, /* Horizontal and vertical angle measured by motorized axis and 
                                     orientation and tilt compensation. */
        MOT_ORI = 1, /* Horizontal and vertical angle measured by motorized axis and 
                                     orientation compensation. */
        MOT_RAW = 2, /* Horizontal and vertical angle measured by motorized axis. */
    }

    /// <summary>
    /// Modes of scanning. see user manual of DDL
    /// </summary>
    public enum MOT_SCAN_MODE : ushort
    {
        /// <summary>
        /// Uses ushort to match the unScanMode parameter width of MOT_ScanInit_6082 and
        /// MOT_ScanSpeed_6081.
        /// </summary>
        SAWTOOTH            = 0,
        BISCAN              = 1,
        TRIANGLE            = 2,
        DOME                = 3,
        SPLIT               = 4,
        REVERSE_DOME        = 5,
        TWOFACE             = 6,
        UNISCAN             = 7,
        PROFILER            = 8,
    }

    /// <summary>
    /// Montoring WFD modes. see user manual of DDL
    /// </summary>
    public enum MOT_WFD_MODE : ushort
    {
        /// <summary>
        /// Values are device mode numbers, not in name order; never renumber or sort them.
        /// </summary>
        AVG1_MOVMEAN4    = 15,
        AVG2_MOVMEAN4    = 19,
        AVG4_MOVMEAN4    = 23,
        AVG8_MOVMEAN4    = 16,
        AVG16_MOVMEAN4   = 28,
        AVG32_MOVMEAN4   = 30,
        LASER_POINTER_OFF= 11,
        AVG1_MOVMEAN0    = 12,
        AVG2_MOVMEAN0    = 18,
        AVG4_MOVMEAN0    = 22,
        AVG8_MOVMEAN0    = 13,
        AVG16_MOVMEAN0   = 27,
        AVG32_MOVMEAN0   = 29,
        SCAN_FIX_APD_VOLT= 9,
        TRANSPARENT      = 24,
        SINGLE_SHOT_FIX  = 1,
        SINGLE_SHOT_AUTO = 2,
        CAMERACAL        = 31,
        AVG1_MOVMEAN0_RANGE = 32,
        AVG2_MOVMEAN0_RANGE = 33,
        AVG4_MOVMEAN0_RANGE = 34,
        AVG8_MOVMEAN0_RANGE = 35,
        AVG16_MOVMEAN0_RANGE= 36,
        AVG32_MOVMEAN0_RANGE= 37,
    }

    /// <summary>
    /// Voltage supply mode
    /// </summary>
    public enum MOT_VOLTAGE_SUPPLY : int
    {
        MOT_SUP_INT_BATTERY = 0,    //integrated battery
        MOT_SUP_EXT_BATTERY = 1,    //external battery
        MOT_SUP_EXT_SUP = 2,    //external power supply
        /// <summary>
        /// Value 3 is unused; 4 follows 2 directly.
        /// </summary>
        MOT_SUP_INT_BATTERY_COLD = 4 //itegrated battery in cold temperature mode (battery has been heated)
    }
}
