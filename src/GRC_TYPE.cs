namespace SetADPTempCoeff
{
    /// <summary>
    /// GRC_<application> = 0100 to 0199
    /// </summary>
    public class GRC_TYPE
    {
        /// <summary>
        /// Return codes are compared as shorts because every IGeoCom call returns short; zero is
        /// the only success value, as Program checks with "0 ==".
        /// </summary>
        public const short GRC_OK = 0;
        public const short GRC_UNDEFINED = 1;	// Unknown error, result unspecified.
        public const short GRC_IVPARAM = 2;		// Error in input parameter.
        public const short GRC_IVRESULT = 3;		// Error in result.
        public const short GRC_FATAL = 4;		// Fatal error.
        public const short GRC_NOT_IMPL = 5;	// Feature not implemented.
        public const short GRC_TIME_OUT = 6;	// Function execution timed out 
        public const short GRC_SET_INCOMPL = 7;	// Parameter setup for subsystem is incomplete.
        public const short GRC_ABORT = 8;	// Function execution has been aborted.
        public const short GRC_NOMEMORY = 9;	// Fatal error - not enough memory.
        public const short GRC_NOTINIT = 10;	// Fatal error - subsystem not initialized.
        public const short GRC_SHUT_DOWN = 12;	// Subsystem is down.
        public const short GRC_SYSBUSY = 13;	// System busy/already in use of another process
        public const short GRC_HWFAILURE = 14;	// Fatal error - hardware failure.
        public const short GRC_ABORT_APPL = 15;	// Execution aborted by application.
        public const short GRC_LOW_POWER = 16;	// Operation aborted - insufficient power supply level.
        public const short GRC_IVVERSION = 17;	// Invalid version of file, system or module.
        public const short GRC_BATT_EMPTY = 18;	// Battery empty
        public const short GRC_NO_EVENT = 20;	// No event pending.
        public const short GRC_OUT_OF_TEMP = 21;	// out of temperature range.
        public const short GRC_INSTRUMENT_TILT = 22;	// instrum. tilting out of range.
        public const short GRC_COM_SETTING = 23;	// communication error.
        public const short GRC_NO_ACTION = 24;	// gives motorization state NO_ACTION to GeoCOM!
        public const short GRC_SLEEP_MODE = 25;	// instrument runs sleep mode.
        public const short GRC_NOTOK = 26;	// Function not successfully completed.
        public const short GRC_NA = 27;	// Not available. [v5.3]
        public const short GRC_OVERFLOW = 28;	// Overflow error. [v5.3]
        public const short GRC_STOPPED = 29;	// Sytem or subsystem has been stopped.
        public const short GRC_NOT_ALLOWED = 30;	// Function (or perhaps the supplied value to) is not allowed.
        public const short GRC_CE_ERR = 31;	//Beep is already active
        /// <summary>
        /// Codes are not contiguous, so a lookup table indexed by code would need gaps; switch on
        /// the named constants instead.
        /// </summary>
        public const short GRC_ANG_ERROR = 257;	// Angle measurement error.
        public const short GRC_ANG_OUT_OF_RANGE = 267;	// Angle out of limit.
        public const short GRC_ANG_EXP_LIMIT = 278;	// Exposure limit reached.
        public const short GRC_ANG_TMANY_PEAKS = 300;	// Too many peaks.
        public const short GRC_ANG_TLESS_PEAKS = 301;	// Too few peaks.
        public const short GRC_BAD_PEAKDIFF = 304;	// Peak to peak difference in one face too big.
        public const short GRC_ANG_INC_OLD_PLANE = 316;	// Old inclination plane.
        public const short GRC_ANG_INC_NO_PLANE = 317;	// No new inclination plane available.
        public const short GRC_EDM_NOT_IN_NADIR_POS = 792;	// Instrument is not in nadir position during a nadir depending calibration.
        public const short GRC_EDM_NOTPRECISE = 825;	// EDM measurement is not precise.
        public const short GRC_MOT_V_ENCODER = 1801;	// Vertical encoder failure.
        public const short GRC_MOT_HZ_ENCODER = 1802;	// Horizontal encoder failure.
        public const short GRC_MOT_HZ_V_ENCODER = 1803;	// Hz and V encoder failure. (old NA_POSI_SERVICE_12)
        public const short GRC_MOT_HZ_MOTOR_ERROR = 1804;	// Hz motor failure.  
        public const short GRC_MOT_V_MOTOR_ERROR = 1805;	// V motor failure.   
        public const short GRC_MOT_TIMEOUT = 1806;  // general timeout of positioning
        public const short GRC_MOT_HZ_TIMEOUT = 1807;  // function calculated timeout of hz-positioning
        public const short GRC_MOT_V_TIMEOUT = 1808;  // function calculated timeout of v-positioning
        public const short GRC_MOT_SCAN_STOPPED = 1809;  // scan stopped by target or scanner touch
        public const short GRC_MOT_SCANNER_TOUCHED = 1811;  // Unexpected contact of scanner with an external object
        /// <summary>
        /// The 3000 range covers transport-level failures, separate from instrument-side errors
        /// below 3000.
        /// </summary>
        public const short GRC_COM_TIMEDOUT = 3077;	// Timed out.
        public const short GRC_COM_PROC_UNAVAIL = 3081;	// Unavailable procedure call.
        public const short GRC_COM_TR_ID_MISMATCH = 3093;	// Transaction has been aborted due to an ID id clash.
        public const short GRC_COM_NOT_GEOCOM = 3094;	// No GeoCom command received: EOT char or CR/LF.
        /// <summary>
        /// This value sits between the motor and communication ranges numerically but is listed
        /// last; order here carries no meaning.
        /// </summary>
        public const short WFD_LASER_SAFETY_EVENT = 2439;   // Measurement incorrect due to weather influences. Laser safety test failed
    }
}
