/*
 * Implements a line-based request and reply client for an instrument on a serial CommPort. Most
 * public calls build an ASCII request "%R1Q,<code>,<transaction id>:<params>", send it through
 * COM_SendAndWait and parse the single reply line. The constructor opens the port and probes it
 * with null requests, first at 57600 baud and then at 19200 after a timeout. Each exchange takes
 * an id from GetNextTransID, CheckHeader verifies the echoed id and the leading return code, and
 * only then do the Extract helpers read result fields by position after the ':' separator. The
 * commPort object is the lock shared by the id counter, the send and receive step and the bounded
 * exchange history that GeoComHistory prints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SetADPTempCoeff
{
    /// <summary>
    /// Device calls block until a reply line arrives or the timeout expires. They report failure
    /// through the short result, with 0 meaning success, and fill ref or out parameters only on
    /// success unless noted otherwise.
    /// </summary>
    internal class GeoCom : IGeoCom
    {
        /// <summary>
        /// Exchange log read by GeoComHistory. Item1 is true for a request and false for a reply,
        /// Item2 is the text, Item3 is the local time, and Item4 is the caller's stack for requests
        /// and null for replies.
        /// </summary>
        private readonly Queue<Tuple<bool, string, DateTime, StackTrace>> _history = new Queue<Tuple<bool, string, DateTime, StackTrace>>();
        #region Member variables

        /// <summary>
        /// Created by COM_Init in the constructor. It is also the lock object for _history, transID
        /// and every send, so it must exist before any of those are touched.
        /// </summary>
        private CommPort commPort = null;
        /// <summary>
        /// Last transaction id handed out. GetNextTransID keeps it within 0 to 99.
        /// </summary>
        private short transID = 0;
        /// <summary>
        /// Default reply timeout in seconds for the two-argument COM_SendAndWait. It is multiplied
        /// by 1000 before it reaches ReadLine.
        /// </summary>
        private short timeOuts = 20;
        /// <summary>
        /// Index 0 (',') separates fields and index 1 (':') separates the header from the
        /// parameters. CheckHeader, CheckReturnCode and every Extract helper depend on this order.
        /// </summary>
        private char[] delimeters = { ',', ':' };

        #endregion

        #region Constructors

        /// <summary>
        /// Accepts only port numbers 1 to 4. Throws when the number is out of range, or when the
        /// 57600 attempt timed out and the 19200 retry also fails.
        /// </summary>
        public GeoCom(int comPortNumber)
        {
            // Must run first: COM_OpenConnection and every lock(commPort) need a non-null
            // commPort, and lock on null throws ArgumentNullException.
            COM_Init();

            COM_PORT port;
            COM_BAUD_RATE baudrate;
            short err;

            // Maps 1..4 onto COM_PORT. Any other value, 0 included, throws before a port is
            // opened.
            switch (comPortNumber)
            {
                case 1: port = COM_PORT.COM_1; break;
                case 2: port = COM_PORT.COM_2; break;
                case 3: port = COM_PORT.COM_3; break;
                case 4: port = COM_PORT.COM_4; break;
                // InvalidDataException is thrown directly to the caller of the constructor, and no
                // port has been opened at this point.
                default: throw new InvalidDataException("Com port is out of range");
            }
            // 57600 is tried first, and 19200 is tried only if that attempt reports 3077. The
            // port is closed before it is opened again, and before giving up.
            baudrate = COM_BAUD_RATE.COM_BAUD_57600;
            // baudrate is passed by ref, but COM_OpenConnection only reads it. A result of 0 here
            // skips the retry, and the constructor returns with the port open.
            err = COM_OpenConnection(port, ref baudrate, 1);
            if (err == GRC_TYPE.GRC_COM_TIMEDOUT)
            {
                COM_CloseConnection();
                // The retry reuses the same port number. Only the baud rate changes between the
                // two attempts.
                baudrate = COM_BAUD_RATE.COM_BAUD_19200;
                err = COM_OpenConnection(port, ref baudrate, 1);
                if (err != 0)
                {
                    COM_CloseConnection();
                    throw new Exception("Failed to open GeoCom port");
                }
            }
        }

        #endregion

        #region Implementation of GeoCom methods

        //---------------------------------------------------------------------
        //  Initialization functions
        //---------------------------------------------------------------------
        private short COM_Init()
        {
            // Only creates the object. The port is opened later by CreateAndOpen inside
            // COM_OpenConnection. Always returns 0.
            commPort = new CommPort();
            return 0;
        }

        /// <summary>
        /// Opens the port and then sends up to three null requests until one succeeds. nRetries is
        /// not used. Returns the code of the last null request.
        /// </summary>
        private short COM_OpenConnection(COM_PORT ePort, ref COM_BAUD_RATE BaudRate, short nRetries)
        {
            byte hPort = 0;
            int hBaudrate;
            short err = 0;
            short n;

            // hPort stays 0 when ePort is none of the four listed values.
            switch (ePort)
            {
                case COM_PORT.COM_1:
                    hPort = 1;
                    break;
                case COM_PORT.COM_2:
                    hPort = 2;
                    break;
                case COM_PORT.COM_3:
                    hPort = 3;
                    break;
                case COM_PORT.COM_4:
                    hPort = 4;
                    break;
            }

            // Only 57600 and 19200 are mapped. Any other rate leaves hBaudrate at 0 for CreateAndOpen.
            hBaudrate = 0;
            switch (BaudRate)
            {
                case COM_BAUD_RATE.COM_BAUD_57600:
                    hBaudrate = 57600;
                    break;
                case COM_BAUD_RATE.COM_BAUD_19200:
                    hBaudrate = 19200;
                    break;
            }

            // Must come before the null requests, which write to this port. Any exception from
            // CreateAndOpen is not caught and reaches the constructor's caller.
            commPort.CreateAndOpen(hPort, hBaudrate);

            n = 3; // 3 trials

            // Each COM_NullProc_0 waits up to timeOuts seconds. With the default of 20, a silent
            // device costs about 60 seconds before the timeout code comes back.
            for (int i = 0; i < n; i++)
            {
                err = COM_NullProc_0();
                if (err == 0)
                    break;
            }

            // Holds 0 after the first success, or otherwise the code from the third attempt.
            // GRC_COM_TIMEDOUT after three timeouts is the value that makes the constructor retry
            // at 19200.
            return err;
        }

        /// <summary>
        /// Reports the value COM_SetTimeOut last stored, 20 by default. Always returns 0.
        /// </summary>
        public short COM_GetTimeOut(ref short nSeconds)
        {
            nSeconds = timeOuts;
            return 0;
        }

        /// <summary>
        /// No range check. The value is used in seconds by later two-argument COM_SendAndWait
        /// calls. Because short times 1000 is computed as an int, even 32767 scales to 32767000 ms
        /// without overflow.
        /// </summary>
        public short COM_SetTimeOut(short nSeconds)
        {
            timeOuts = nSeconds;
            return 0;
        }

        /// <summary>
        /// Closes the port but keeps the CommPort object, so the lock object stays non-null.
        /// </summary>
        public short COM_CloseConnection()
        {
            commPort.Close();
            return 0;
        }

        public short COM_End()
        {
            return 0;
        }

        /// <summary>
        /// Reads timeOuts at call time, so COM_SetTimeOut affects every device call except the
        /// three that pass their own 60 second timeout (2175, 2176 and 6082).
        /// </summary>
        public short COM_SendAndWait(string szRequest, ref string szReply)
        {
            return COM_SendAndWait(szRequest, ref szReply, timeOuts);
        }

        /// <summary>
        /// Dumps the retained exchanges oldest first. Each line has the form
        /// hour:minute:second.millisecond:Request or Response:text, and each request is followed by
        /// the caller's stack trace. The numbers are not zero-padded, so 9:05:03.007 prints as
        /// 9:5:3.7.
        /// </summary>
        public string GeoComHistory()
        {
            var builder = new StringBuilder();
            // Held so that COM_SendAndWait cannot enqueue or dequeue while the queue is being
            // enumerated, which would make the enumerator throw.
            lock (commPort)
            {
                foreach (var record in _history)
                {
                    // The times come from DateTime.Now, which is already local, so ToLocalTime
                    // leaves them unchanged.
                    var time = record.Item3.ToLocalTime();
                    builder.AppendLine(string.Format("{0}:{1}:{2}.{3}:{4}:{5}", time.Hour, time.Minute, time.Second, time.Millisecond, record.Item1 ? "Request" : "Response", record.Item2));
                    if (record.Item4 != null)
                        builder.AppendLine(string.Format("{0}", record.Item4));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Sends one request line and waits for one reply line within timeout seconds. The whole
        /// exchange runs under the lock, so concurrent callers cannot pair their request with
        /// another caller's reply. On failure szReply keeps whatever the caller passed in.
        /// </summary>
        public short COM_SendAndWait(string szRequest, ref string szReply, short timeout)
        {
            short err = 0;
            lock (commPort)
            {
                // Trimmed before adding, with two entries added per exchange, so the queue settles
                // at 52: a count of 51 is cut to 50, then the request and its reply make 52.
                while (_history.Count > 50)
                {
                    _history.Dequeue();
                }
                // WriteLine is outside the try, so a write failure throws to the caller instead of
                // turning into a timeout code.
                commPort.WriteLine(szRequest);
                // The StackTrace records the call chain that issued the request, so GeoComHistory
                // can show where each request came from.
                _history.Enqueue(Tuple.Create(true, szRequest, DateTime.Now, new StackTrace()));

                try
                {
                    // Seconds become milliseconds here: the default of 20 becomes 20000.
                    szReply = commPort.ReadLine(timeout * 1000);
                    _history.Enqueue(Tuple.Create(false, szReply, DateTime.Now, (StackTrace)null));
                }
                catch
                {
                    // The catch takes every exception type, so any read failure is logged and
                    // reported the same way as a timeout.
                    _history.Enqueue(Tuple.Create(false, string.Format("Timeout after {0}sec", timeout), DateTime.Now,
                        (StackTrace)null));
                    // Only this path gives a nonzero result. A reply that arrives but is malformed
                    // still returns 0 here and is left for CheckHeader to judge.
                    err = GRC_TYPE.GRC_COM_TIMEDOUT;
                }
            }
            return err;
        }

        /// <summary>
        /// Maps GRC_TYPE codes to fixed English messages. A code that is not listed yields an empty
        /// string, and the return value is 0 whatever RetCode is.
        /// </summary>
        public short COM_GetErrorText(short RetCode, ref string szErrText)
        {
            switch (RetCode)
            {
                case GRC_TYPE.GRC_OK:
                    szErrText = "Function successfully completed.";
                    break;
                case GRC_TYPE.GRC_UNDEFINED:
                    szErrText = "Unknown error, result unspecified.";
                    break;
                case GRC_TYPE.GRC_IVPARAM:
                    szErrText = "Invalid parameter detected. Result unspecified.";
                    break;
                case GRC_TYPE.GRC_IVRESULT:
                    szErrText = "Invalid result.";
                    break;
                case GRC_TYPE.GRC_FATAL:
                    szErrText = "Fatal error.";
                    break;
                case GRC_TYPE.GRC_NOT_IMPL:
                    szErrText = "Not implemented yet.";
                    break;
                case GRC_TYPE.GRC_TIME_OUT:
                    szErrText = "Function execution timed out.\nResult unspecified.";
                    break;
                case GRC_TYPE.GRC_SET_INCOMPL:
                    szErrText = "Parameter setup for subsystem is incomplete.";
                    break;
                case GRC_TYPE.GRC_ABORT:
                    szErrText = "Function execution has been aborted.";
                    break;
                case GRC_TYPE.GRC_NOMEMORY:
                    szErrText = "Fatal error - not enough memory.";
                    break;
                case GRC_TYPE.GRC_NOTINIT:
                    szErrText = "Fatal error - subsystem not initialized.";
                    break;
                case GRC_TYPE.GRC_SHUT_DOWN:
                    szErrText = "Subsystem is down.";
                    break;
                case GRC_TYPE.GRC_ANG_OUT_OF_RANGE:
                    szErrText = "Value out of range";
                    break;
                case GRC_TYPE.GRC_ANG_INC_OLD_PLANE:
                    szErrText = "Inclination plane out of time range";
                    break;
                case GRC_TYPE.GRC_ANG_INC_NO_PLANE:
                    szErrText = "Inclination no plane available";
                    break;
                case GRC_TYPE.GRC_EDM_NOT_IN_NADIR_POS:
                    szErrText = "Laser not in nadir position during initialization";
                    break;
                case GRC_TYPE.GRC_EDM_NOTPRECISE:
                    szErrText = "Laser calibration failed";
                    break;
                case GRC_TYPE.GRC_MOT_V_ENCODER:
                    szErrText = "Vertical encoder/moter error";
                    break;
                case GRC_TYPE.GRC_MOT_HZ_ENCODER:
                    szErrText = "Horizontal encoder/moter error";
                    break;
                case GRC_TYPE.GRC_MOT_HZ_V_ENCODER:
                    szErrText = "Horizontal and vertical encoder/moter error";
                    break;
                case GRC_TYPE.GRC_MOT_HZ_MOTOR_ERROR:
                    szErrText = "Horizontal moter error";
                    break;
                case GRC_TYPE.GRC_MOT_V_MOTOR_ERROR:
                    szErrText = "Vertical moter error";
                    break;
                case GRC_TYPE.GRC_MOT_TIMEOUT:
                    szErrText = "General timeout";
                    break;
                case GRC_TYPE.GRC_MOT_HZ_TIMEOUT:
                    szErrText = "Timeout of azimuth positioning system";
                    break;
                case GRC_TYPE.GRC_MOT_V_TIMEOUT:
                    szErrText = "Timeout of elevation positioning system";
                    break;
                case GRC_TYPE.GRC_MOT_SCAN_STOPPED:
                    szErrText = "Scan stopped (during scan)";
                    break;
                case GRC_TYPE.GRC_COM_TIMEDOUT:
                    szErrText = "Request timed out.";
                    break;
                case GRC_TYPE.GRC_COM_TR_ID_MISMATCH:
                    szErrText = "TRANSACTIONS ID mismatch.";
                    break;
                case GRC_TYPE.GRC_COM_NOT_GEOCOM:
                    szErrText = "Protocol not recognizable.";
                    break;
                default:
                    szErrText = "";
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Sends the parameterless request 0. It succeeds only when the reply echoes the same
        /// transaction id with a return code of 0. COM_OpenConnection uses it to probe the link.
        /// </summary>
        public short COM_NullProc_0()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            // With id 7 the request is %R1Q,0,7: with nothing after the colon.
            aRequest = string.Format("%R1Q,0,{0}:", aTransID);
            short err = COM_SendAndWait(aRequest, ref aReply);
            // CheckHeader runs only after a reply has arrived, so a timeout returns
            // GRC_COM_TIMEDOUT unchanged.
            if (err == 0)
            {
                err = CheckHeader(aTransID, aReply);
            }
            return err;
        }

        /// <summary>
        /// Reads the three fields after the return code as release, version and sub-version. For a
        /// reply ending in ":0,3,2,1" that gives 3, 2 and 1. On any error the outputs keep their
        /// prior values.
        /// </summary>
        public short COM_GetSWVersion_110(ref short nRel, ref short nVer, ref short nSubVer)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,110,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            // CheckHeader runs even when the send failed. After a timeout aReply is still "",
            // for which it yields 3094, and comerror is returned. The same order is used by most
            // methods below.
            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    nRel = ExtractShort(aReply, 0);
                    nVer = ExtractShort(aReply, 1);
                    nSubVer = ExtractShort(aReply, 2);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// The sensor id follows the ':' directly. The first result field is parsed with invariant
        /// culture into dTemperature.
        /// </summary>
        public short CSV_GetTemp_5158(uint ulSensorID, ref double dTemperature)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,5158,{0}:{1}", aTransID, ulSensorID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dTemperature = ExtractDouble(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Uses the same reply layout and parsing as COM_GetSWVersion_110, for request 1054.
        /// </summary>
        public short EDM_GetSWVersion_1054(ref short nRel, ref short nVer, ref short nSubVer)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1054,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    nRel = ExtractShort(aReply, 0);
                    nVer = ExtractShort(aReply, 1);
                    nSubVer = ExtractShort(aReply, 2);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Returns the first result field with every double quote removed, so a quoted field "abc"
        /// comes back as abc.
        /// </summary>
        public short EDM_GetCalValue_1105(uint ulIndex, ref string szValue)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1105,{0}:{1}", aTransID, ulIndex);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    szValue = ExtractString(aReply, 0);
                    szValue = szValue.Replace("\"", "");
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// szValue is placed between double quotes without escaping. Only the header and return
        /// code of the reply are checked.
        /// </summary>
        public short EDM_SetCalValue_1104(uint ulIndex, string szValue)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            // With id 4, index 2 and value x, the request is %R1Q,1104,4:2,"x".
            aRequest = string.Format("%R1Q,1104,{0}:{1},\"{2}\"", aTransID, ulIndex, szValue);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    return 0;
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// unSensor is sent as a decimal number, and the first result field becomes rdTemp.
        /// </summary>
        public short EDM_GetTemp_1093(ushort unSensor, ref double rdTemp)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1093,{0}:{1}", aTransID, unSensor);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    rdTemp = ExtractDouble(aReply, 0);

                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Sends exactly the request that EDM_SetCalValue_1104(1, "600") would build, with the
        /// index and value fixed in the format string.
        /// </summary>
        public short recalibwfd()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1104,{0}:1,\"600\"", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    return 0;
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// The first result field is parsed as an unsigned 32-bit status. A negative or non-numeric
        /// field throws from Convert instead of returning a code.
        /// </summary>
        public short EDM_GetStatus_1097(ref uint rulStatus)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1097,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    rulStatus = ExtractUInt32(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// The enum goes out as its numeric value. Only the return code is checked, and no result
        /// fields are read.
        /// </summary>
        public short EDM_LaserOnOff_1090(ON_OFF_TYPE eOnOff)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1090,{0}:{1}", aTransID, (short)eOnOff);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {

                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Follows the same pattern as EDM_LaserOnOff_1090, with request 1004.
        /// </summary>
        public short EDM_Laserpointer_1004(ON_OFF_TYPE eSwitch)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1004,{0}:{1}", aTransID, (short)eSwitch);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {

                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// ulAccu is sent unchanged, and the first result field is parsed as the distance.
        /// </summary>
        public short EDM_GetSingleDist_1094(uint ulAccu, ref double rdDistance)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1094,{0}:{1}", aTransID, ulAccu);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    rdDistance = ExtractDouble(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Parameterless command. The result is just the combined communication and return code.
        /// </summary>
        public short EDM_StoreCalibration_1102()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1102,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// InvariantCulture keeps '.' as the decimal point, because a culture that uses ',' would
        /// split the offset into two fields. bCalWrite goes out as 1 or 0, so 0.5 with TRUE and id
        /// 12 gives %R1Q,3022,12:0.5,1.
        /// </summary>
        public short ANG_SetElOffset_3022(double dElOffset, BOOLE bCalWrite)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,3022,{0}:{1},{2}", aTransID, dElOffset, bCalWrite == BOOLE.TRUE ? 1 : 0);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);


            if (comerror == 0)
            {
                if (funcerror == 0)
                {

                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Reads one double from the first result field. ANG_SetElOffset_3022 is the matching
        /// write.
        /// </summary>
        public short ANG_GetElOffset_3023(ref double dElOffset)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,3023,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dElOffset = ExtractDouble(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Fills dHz and dV from the first two result fields. Because RawAngle is passed by ref,
        /// the caller's value changes only on success.
        /// </summary>
        public short TMC_GetRawAngle_2169(ref TMC_HZ_V_ANG RawAngle)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,2169,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);

            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    RawAngle.dHz = ExtractDouble(aReply, 0);
                    RawAngle.dV = ExtractDouble(aReply, 1);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Reads two values from the first two result fields.
        /// </summary>
        public short TMC_GetInclineIndex_2071(out double dL_Index, out double dQ_Index)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,2071,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);

            // Both outputs are set to NaN before the result check, so a failure leaves NaN rather
            // than uninitialized or stale values.
            dL_Index = double.NaN;
            dQ_Index = double.NaN;
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dL_Index = ExtractDouble(aReply, 0);
                    dQ_Index = ExtractDouble(aReply, 1);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// unNumberOfInclValues is the only parameter. The reply wait is a fixed 60 seconds,
        /// independent of timeOuts.
        /// </summary>
        public short TMC_StartDetFineInclIdx_2175(ushort unNumberOfInclValues)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,2175,{0}:{1}", aTransID, unNumberOfInclValues);
            // A local constant, so COM_SetTimeOut has no effect on this call.
            short timeout = 60;
            short comerror = COM_SendAndWait(aRequest, ref aReply, timeout);
            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Uses the same fixed 60 second wait and the same NaN defaults as
        /// TMC_GetInclineIndex_2071.
        /// </summary>
        public short TMC_GetDetFineIncIdxResultIdx_2176(out double dL_Index, out double dQ_Index)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,2176,{0}:", aTransID);
            short timeout = 60;
            short comerror = COM_SendAndWait(aRequest, ref aReply, timeout);
            short funcerror = CheckHeader(aTransID, aReply);

            dL_Index = double.NaN;
            dQ_Index = double.NaN;
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dL_Index = ExtractDouble(aReply, 0);
                    dQ_Index = ExtractDouble(aReply, 1);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Both doubles are formatted with invariant culture so each stays one field. When the
        /// exchange succeeds the header result is returned directly, which gives the same outcome
        /// as the nested checks elsewhere.
        /// </summary>
        public short TMC_SetFineInclineIndex_2076(double dL_Index, double dQ_Index)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,2076,{0}:{1},{2}", aTransID, dL_Index, dQ_Index);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);

            if (comerror == 0)
            {
                return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Uses the same reply layout as TMC_GetRawAngle_2169.
        /// </summary>
        public short TMC_GetOriAngle_2170(ref TMC_HZ_V_ANG OriAngle)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,2170,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    OriAngle.dHz = ExtractDouble(aReply, 0);
                    OriAngle.dV = ExtractDouble(aReply, 1);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// eMode goes out as its numeric value. Three result fields fill the length, cross and
        /// accuracy members, in that order.
        /// </summary>
        public short TMC_GetIncline_2001(TMC_INCLINE_MODE eMode, ref TMC_INCLINE Incline)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,2001,{0}:{1}", aTransID, (short)eMode);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);

            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    Incline.dLengthIncline = ExtractDouble(aReply, 0);
                    Incline.dCrossIncline = ExtractDouble(aReply, 1);
                    Incline.dAccuracyIncline = ExtractDouble(aReply, 2);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Sends adValue0 and then adValue1, in invariant culture.
        /// </summary>
        public short MOT_SetVelocity_6004(MOT_COM_PAIR RefOmega)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,6004,{0}:{1},{2}", aTransID, RefOmega.adValue0, RefOmega.adValue1);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Reads the first two result fields as the Hz speed and the V speed.
        /// </summary>
        public short MOT_GetSpeed_6049(ref double dHz_Speed, ref double dV_Speed)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6049,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dHz_Speed = ExtractDouble(aReply, 0);
                    dV_Speed = ExtractDouble(aReply, 1);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        // Scanning
        public short MOT_StopScan_6056()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6056,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Parameterless request. Only the return code is checked.
        /// </summary>
        public short MOT_Scan_6057()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6057,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Sends eight values in parameter order, with the scan mode cast to ushort and the doubles
        /// in invariant culture. The first result field becomes dScanDuration.
        /// </summary>
        public short MOT_ScanInit_6058(double dCenter_Hz, double dCenter_V,
                 double dWindowWidth, double dWindowHeight,
                 uint ulNumberLines, uint ulNumberPoints, double dLineTime,
                 MOT_SCAN_MODE unScanMode, ref double dScanDuration)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,6058,{0}:{1},{2},{3},{4},{5},{6},{7},{8}", aTransID, dCenter_Hz, dCenter_V,
                 dWindowWidth, dWindowHeight,
                 ulNumberLines, ulNumberPoints, dLineTime,
                 (ushort)unScanMode);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dScanDuration = ExtractDouble(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Inputs are formatted as in MOT_ScanInit_6058. Three result fields fill dLineTime,
        /// dTopSpeed and dScanDuration, in that order.
        /// </summary>
        public short MOT_ScanSpeed_6059(
            double dWindowWidth, double dWindowHeight,
            uint ulNumberLines, uint ulNumberPoints,
            double dMaxLidarSpeed,
            MOT_SCAN_MODE unScanMode,
            ref double dLineTime,
            ref double dTopSpeed,
            ref double dScanDuration)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,6059,{0}:{1},{2},{3},{4},{5},{6}", aTransID, dWindowWidth, dWindowHeight,
                ulNumberLines, ulNumberPoints, dMaxLidarSpeed, (ushort)unScanMode);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dLineTime = ExtractDouble(aReply, 0);
                    dTopSpeed = ExtractDouble(aReply, 1);
                    dScanDuration = ExtractDouble(aReply, 2);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Angles go out in invariant culture and the two modes as numbers, followed by a last
        /// field that is always 0.
        /// </summary>
        public short AUT_MakePositioning_9027(
            double dHz,
            double dV,
            AUT_POSMODE ePOSMode,
            AUT_ATRMODE eATRMode,
            BOOLE bDummy)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,9027,{0}:{1},{2},{3},{4},{5}", aTransID, dHz, dV, (short)ePOSMode, (short)eATRMode, 0);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Sends the three values in parameter order. Nothing is read from the reply beyond the
        /// return code.
        /// </summary>
        public short AUT_TestTriggerAngle_9096(double dElTrgAngle, uint ulNumberTrg, double dDeltaAngle)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,9096,{0}:{1},{2},{3}", aTransID, dElTrgAngle, ulNumberTrg, dDeltaAngle);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        #endregion

        #region Protected methods

        /*
         pos gets the string starting at pos when index=0
         so refer to the description of each function for
         the correct value for pos
         */
        private double ExtractDouble(string answer, ushort index)
        {
            // Takes the text after the first ':' and splits it on ','. Field 0 is the return code,
            // so index n reads field n + 1: for "…:0,12.5,3", index 0 gives 12.5. Text after a
            // second ':' is ignored, and a reply without ':' throws IndexOutOfRangeException.
            string[] spl1, spl2;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);

            // Invariant culture makes '.' the decimal point, matching how the requests format
            // doubles.
            return Convert.ToDouble(spl2[1 + index], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses the same field addressing as ExtractDouble. The field must fit a short, or Convert
        /// throws.
        /// </summary>
        private short ExtractShort(string answer, ushort index)
        {
            string[] spl1, spl2;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);

            return Convert.ToInt16(spl2[1 + index]);
        }

        /// <summary>
        /// A field of 0 yields FALSE, and any other integer yields TRUE.
        /// </summary>
        private BOOLE ExtractBoole(string answer, ushort index)
        {
            string[] spl1, spl2;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);

            if (Convert.ToInt16(spl2[1 + index]) == 0)
                return BOOLE.FALSE;

            return BOOLE.TRUE;
        }

        /// <summary>
        /// Uses the same addressing, parsed as a signed 32-bit integer.
        /// </summary>
        private int ExtractInt32(string answer, ushort index)
        {
            string[] spl1, spl2;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);

            return Convert.ToInt32(spl2[1 + index]);
        }

        /// <summary>
        /// Uses the same addressing, parsed as unsigned. Negative text throws OverflowException.
        /// </summary>
        private uint ExtractUInt32(string answer, ushort index)
        {
            string[] spl1, spl2;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);

            return Convert.ToUInt32(spl2[1 + index]);
        }

        /// <summary>
        /// Returns the raw field text with any quotes still in place.
        /// </summary>
        private string ExtractString(string answer, ushort index)
        {
            string[] spl1, spl2;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);

            return spl2[1 + index];
        }

        /// <summary>
        /// Parses field 0 after the ':' as the device return code, so "…:5,1" returns 5. It is
        /// reached only from CheckHeader, after the id has matched.
        /// </summary>
        private short CheckReturnCode(string answer)
        {
            string[] spl1, spl2;
            short erg;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[1].Split(delimeters[0]);
            erg = Convert.ToInt16(spl2[0]);

            return erg;
        }

        // transaction is globally maintained
        private short GetNextTransID()
        {
            // Locked so that two threads never receive the same value from one increment.
            lock (commPort)
            {
                transID++;
                // At 99 the increment gives 100, which is reset to 0, and the next call returns 1.
                // Ids therefore run 1..99, then 0, then 1 again.
                if (transID > 99) transID = 0;
                return transID;
            }
        }

        // This routine checks if the TransaktionCounter that is received equals
        // the TransactionCounter that was sent
        private short CheckHeader(short transactionId, string answer)
        {
            // Splits the header, the text before the first ':', on ','. The third header field is
            // the echoed id. For id 7, "%R1P,0,7:0" passes on to CheckReturnCode, while an id of 8
            // would give GRC_COM_TR_ID_MISMATCH.
            string[] spl1, spl2;
            short transID;

            spl1 = answer.Split(delimeters[1]);
            spl2 = spl1[0].Split(delimeters[0]);
            // An empty or short reply has fewer than three header fields, so it falls through to
            // GRC_COM_NOT_GEOCOM.
            if (spl2.Length >= 3)
            {
                // A non-numeric id field throws FormatException from Convert instead of returning
                // a code.
                transID = Convert.ToInt16(spl2[2]);

                if (transID != transactionId)
                    return GRC_TYPE.GRC_COM_TR_ID_MISMATCH;

                // The device code is passed on unchanged, so any nonzero code from the device
                // becomes the method's result.
                return CheckReturnCode(answer);
            }
            return GRC_TYPE.GRC_COM_NOT_GEOCOM;
        }

        /// <summary>
        /// Sends three doubles in invariant culture, in parameter order. Only the return code is
        /// checked.
        /// </summary>
        public short TMC_UpdateKinParameters_2171(double dTemperature, double dElevationOffset, double dRangeOffset)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,2171,{0}:{1},{2},{3}", aTransID, dTemperature, dElevationOffset, dRangeOffset);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// On success both outputs are set. On any error they keep the caller's values.
        /// </summary>
        public short TMC_GetTilt_2174(TMC_SCN_INCLINE_PRG eTiltPrg, ref double dLengthIncl, ref double dCrossIncl)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();

            aRequest = string.Format("%R1Q,2174,{0}:{1}", aTransID, (short)eTiltPrg);

            short comerror = COM_SendAndWait(aRequest, ref aReply);

            // Unlike most methods, this returns early when the send fails.
            if (comerror != 0)
                return comerror;
            short funcerror = CheckHeader(aTransID, aReply);
            if (funcerror != 0)
                return funcerror;

            dLengthIncl = ExtractDouble(aReply, 0);
            dCrossIncl = ExtractDouble(aReply, 1);

            return funcerror;
        }

        /// <summary>
        /// Extends MOT_ScanInit_6058 with the WFD mode as ushort and the angle mode as int. It
        /// waits a fixed 60 seconds for the reply.
        /// </summary>
        public short MOT_ScanInit_6082(double dCenter_Hz, double dCenter_V,
                double dWindowWidth, double dWindowHeight,
                uint ulNumberLines, uint ulNumberPoints, double dLineTime,
                MOT_SCAN_MODE unScanMode, MOT_WFD_MODE ulWfdMode, MOT_SC_ANGLE_MODE eAngMode, ref double dScanDuration)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,6082,{0}:{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}", aTransID, dCenter_Hz, dCenter_V,
                 dWindowWidth, dWindowHeight,
                 ulNumberLines, ulNumberPoints, dLineTime,
                 (ushort)unScanMode, (ushort)ulWfdMode, (int)eAngMode);
            short timeout = 60;
            short comerror = COM_SendAndWait(aRequest, ref aReply, timeout);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dScanDuration = ExtractDouble(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Sends seven values. Five result fields fill line time, top speed, duration and the front
        /// and back line counts, with the last two parsed as unsigned.
        /// </summary>
        public short MOT_ScanSpeed_6081(
            double dWindowWidth, double dWindowHeight,
            uint ulNumberLines, uint ulNumberPoints,
            double dMaxLidarSpeed,
            MOT_SCAN_MODE unScanMode,
            MOT_WFD_MODE ulWfdMode,
            ref double dLineTime,
            ref double dTopSpeed,
            ref double dScanDuration,
            ref uint ulFrontScanLines,
            ref uint ulBackScanLines)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format(CultureInfo.InvariantCulture, "%R1Q,6081,{0}:{1},{2},{3},{4},{5},{6},{7}", aTransID, dWindowWidth, dWindowHeight,
                ulNumberLines, ulNumberPoints, dMaxLidarSpeed, (ushort)unScanMode, (ushort)ulWfdMode);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    dLineTime = ExtractDouble(aReply, 0);
                    dTopSpeed = ExtractDouble(aReply, 1);
                    dScanDuration = ExtractDouble(aReply, 2);
                    ulFrontScanLines = ExtractUInt32(aReply, 3);
                    ulBackScanLines = ExtractUInt32(aReply, 4);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Like MOT_StopScan_6056, but with request 6052.
        /// </summary>
        public short MOT_StopScan_6052()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6052,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Parameterless request 6053. Only the combined code is returned.
        /// </summary>
        public short MOT_PauseScan_6053()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6053,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Parameterless request 6085, with the same checks as MOT_PauseScan_6053.
        /// </summary>
        public short MOT_HaltScan_6085()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6085,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /* To resume a paused scan or a halted scan */
        public short MOT_ResumeInit_6054(uint ulLine)
        {
            // ulLine is the only parameter. Only the return code is checked.
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6054,{0}:{1}", aTransID, ulLine);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }
        /// <summary>
        /// Parameterless request 6055, with the same checks as the other scan commands.
        /// </summary>
        public short MOT_ResumeScan_6055()
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6055,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                }
                else
                    return funcerror;
            }
            return comerror;
        }
        /// <summary>
        /// Returns before parsing when the send or the header fails, so both outputs are written
        /// only on success. The first two result fields are read as signed 32-bit values.
        /// </summary>
        public short CSV_GetStatusInfo_5115(ref int rlStatusWord, ref int rlError)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,5115,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);
            if (comerror != 0)
                return comerror;
            short funcerror = CheckHeader(aTransID, aReply);
            if (funcerror != 0)
                return funcerror;
            rlStatusWord = ExtractInt32(aReply, 0);
            rlError = ExtractInt32(aReply, 1);
            return funcerror;
        }

        /// <summary>
        /// Sends the function id, the length of InParam and InParam in quotes, so InParam must not
        /// be null. For id 3, InParam "ab" and transaction 9 the request is %R1Q,5142,9:3,2,"ab".
        /// </summary>
        public short CSV_ExecGeneric_5142(ushort unFunctionID, string InParam, ref string OutParam)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            short funcerror;
            aRequest = string.Format("%R1Q,5142,{0}:{1},{2},\"{3}\"", aTransID, unFunctionID, InParam.Length, InParam);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    short outsize = ExtractShort(aReply, 0);
                    // OutParam receives the whole raw reply, header included, when the first
                    // result field is above 0, and an empty string when it is 0 or less.
                    OutParam = outsize > 0 ? aReply : "";
                }
                else return funcerror;
            }
            return comerror;
        }

        //gets the board ID from the survey(this is the same as the serial number that is printed on the motherboard)
        public short EDM_GetBoardId(ref string boardId)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            // The function id is sent as a quoted string parameter.
            aRequest = string.Format("%R1Q,1074,{0}:\"{1}\"", aTransID, EDM_DEBUGCMD.FUNC_ID_GETBOARDID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);

            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    boardId = ExtractString(aReply, 0);
                    // Drops the first six characters of the extracted field. A field shorter than
                    // six characters throws ArgumentOutOfRangeException.
                    boardId = boardId.Remove(0, 6);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// The enum is sent as an int. Only the return code is checked.
        /// </summary>
        public short MOT_SetVoltageSupply_6084(MOT_VOLTAGE_SUPPLY voltageSupply)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,6084,{0}:{1}", aTransID, (int)voltageSupply);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        public short EDM_GetOpticalRevision(ref short rev)
        {
            rev = 0;
            return 0;
        }

        public short EDM_GetLaserSafetySwitch(ref short laserSafety)
        {
            laserSafety = 0;
            return 0;
        }
        
        /// <summary>
        /// The first result field is parsed as a 32-bit integer and widened into status. On any
        /// error status keeps its value.
        /// </summary>
        public short EDM_CheckNadirAndCalibrate_1096(ref long status)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,1096,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);

            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    string state = ExtractString(aReply, 0);
                    status = Convert.ToInt32(state);
                }
                else
                    return funcerror;
            }
            return comerror;
        }

        /// <summary>
        /// Uses ExtractBoole, so any nonzero first result field yields TRUE.
        /// </summary>
        public short CSV_GetSynchState_5172(ref BOOLE bIsSynchronized)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();
            aRequest = string.Format("%R1Q,5172,{0}:", aTransID);
            short comerror = COM_SendAndWait(aRequest, ref aReply);

            short funcerror = CheckHeader(aTransID, aReply);
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    bIsSynchronized =  ExtractBoole(aReply, 0);
                }
                else
                    return funcerror;
            }
            return comerror;
        }
        public short Read_FPGA_Register_6066(uint address, out uint value)
        {
            string aRequest = "";
            string aReply = "";
            short aTransID = GetNextTransID();

            // Uppercase hex without a prefix: an address of 416 becomes "1A0", which has length 3.
            string scanAddress = String.Format("{0:X}", address);

            //create request and send it
            aRequest = String.Format("%R1Q,{0},{1}:{2},{3},\"{4}\"", 
                6066, aTransID, 201, scanAddress.Length, scanAddress);
            short funcerror, comerror;
            comerror = COM_SendAndWait(aRequest, ref aReply);

            //if we sent the request without errors, check the header
            funcerror = CheckHeader(aTransID, aReply);

            // Set before the checks so that every error path returns 0 in value.
            value = 0;
            if (comerror == 0)
            {
                if (funcerror == 0)
                {
                    // The value is found by a pattern on the raw reply rather than by field
                    // position. The pattern only matches lowercase hex digits and 'x'.
                    MatchCollection mm = Regex.Matches(aReply, @".??Read: ([x0123456789abcdef]+) .*");
                    IEnumerator enm = mm.GetEnumerator();
                    // If nothing matches, MoveNext returns false and reading Current throws
                    // InvalidOperationException.
                    enm.MoveNext();
                    String hVal = ((Match)enm.Current).Groups[1].Value;
                    // Convert.ToUInt32 with base 16 accepts an optional 0x prefix, so both "0x1f"
                    // and "1f" yield 31.
                    value = Convert.ToUInt32(hVal, 16);
                }
                else
                    return funcerror;
            }
            return comerror;

        }
        #endregion
    }

}
