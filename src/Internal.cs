namespace SetADPTempCoeff
{
    /// <summary>
    /// A struct, so passing it by ref to the TMC angle calls lets the callee fill the caller's
    /// copy.
    /// </summary>
    public struct TMC_HZ_V_ANG
    {
        public double dHz { get; set; }
        public double dV { get; set; }
    }
    /// <summary>
    /// A class rather than a struct, so a null reference passed by ref must be allocated by the
    /// callee before use.
    /// </summary>
    public class TMC_INCLINE
    {
        public double dAccuracyIncline { get; set; }
        public double dCrossIncline { get; set; }
        public double dLengthIncline { get; set; }
        public int InclineTime { get; set; }
    }
    public struct MOT_COM_PAIR
    {
        public double adValue0 { get; set; }
        public double adValue1 { get; set; }
    }
    /// <summary>
    /// Function IDs passed to CSV_ExecGeneric_5142; only even numbers are listed.
    /// </summary>
    public class CSV_EXECGENERIC
    {
        public const ushort FUNC_ID_GETHWID = 100;   // Returns the instrument hardware ID.
        public const ushort FUNC_ID_GETARTICLENO = 102; // Return the production article number of the instrument.
        public const ushort FUNC_ID_GETHWVER = 104;   // Get the hardware version number of the instrument.
        public const ushort FUNC_ID_GETTRACEID = 106; // Returns the trace ID, the ID that produced the HW.
        public const ushort FUNC_ID_GETPRODDATE = 108;    // Returns the production date of the instrument.
        public const ushort FUNC_ID_GETLOG = 144; // Log file data
    }
    public class EDM_DEBUGCMD
    {
        public const ushort FUNC_ID_GETBOARDID = 250;  // Some internal test data
    }
}
