namespace SetADPTempCoeff
{
    /// <summary>
    /// GeoCom interface
    /// </summary>
    public interface IGeoCom
    {
        /// <summary>
        /// Every call returns a GRC_TYPE code; output values come back through ref or out
        /// parameters.
        /// </summary>
        string GeoComHistory();

        #region COM functions (check the documentation for further information)

        short COM_GetTimeOut           (ref short nSeconds);
        short COM_SetTimeOut           (short nSeconds);
        short COM_CloseConnection      ();
        short COM_End                  ();
        short COM_SendAndWait          (string szRequest, ref string szReply);

        // Sends a GeoCom-request to the device via current comm-port and waits for the GeoCom-response.
        // The function waits for the GeoCom response until a timeout occurs.
        // The GeoCom response is an ASCII string.
        // Each function GUI_xx has its own ID (ETC) which identify the target function inside the device.
        // The ID must be specified at the first position in the request.
        // 
        // The input parameter are located after the ID (spereated with comma ','.
        // 
        // The return code always occur at the first position inside the response.
        // Return values (output) are located after the return code ( seperated with comma ',').
        //
        // Valid only for TPS1000/TPS1100/TPS1200.

        short COM_SendAndWait          (string szRequest, ref string szReply, short timeout);
        short COM_GetErrorText         (short RetCode, ref string szErrText);
        short COM_NullProc_0           ();
        short COM_GetSWVersion_110     (ref short nRel, ref short nVer, ref short nSubVer);

        #endregion


        #region CSV functions (check the documentation for further information)

        short CSV_GetTemp_5158         (uint ulSensorID, ref double dTemperature);

        //if rlError nothing happend, else c_rlETW is set (see BAP doc)
        short CSV_GetStatusInfo_5115   (ref int rlStatusWord, ref int rlError);
        short CSV_ExecGeneric_5142     (ushort unFunctionID, string InParam,
                                        ref string OutParam);

        /// <summary>
        /// Tells if instrument is running with a synchronized rtc or not
        /// </summary>
        short CSV_GetSynchState_5172 (ref BOOLE bIsSynchronized); 
        short EDM_GetSWVersion_1054    (ref short nRel, ref short nVer, ref short nSubVer);

        /// <summary>
        /// Returns current calibration parameters for EDM device.
        /// </summary>
        short EDM_GetCalValue_1105 (uint ulIndex, ref string szValue);

        /// <summary>
        /// Changes only the current value; EDM_StoreCalibration_1102 is needed to keep it in
        /// permanent memory.
        /// </summary>
        short EDM_SetCalValue_1104(uint ulIndex, string szValue);
        short EDM_GetTemp_1093         (ushort unSensor, ref double rdTemp);
        short EDM_GetStatus_1097       (ref uint rulStatus);
        short EDM_LaserOnOff_1090      (ON_OFF_TYPE eOnOff);
        short EDM_Laserpointer_1004    (ON_OFF_TYPE eSwitch);

        short EDM_GetSingleDist_1094   (uint ulAccu, ref double rlDistance);

        short EDM_GetOpticalRevision   (ref short rev);
        short EDM_GetLaserSafetySwitch (ref short laserSafety);

        //since SW 2.4
        short EDM_CheckNadirAndCalibrate_1096(ref long status);
        
        //since SW 2.3
        short EDM_GetBoardId(ref string boardId);

        /// <summary>
        /// Returns 0 on success; call only after the set succeeds, as Program does.
        /// </summary>
        short EDM_StoreCalibration_1102();

        #endregion


        #region ANG functions (check the documentation for further information)

        short ANG_SetElOffset_3022     (double dElOffset, BOOLE bCalWrite);
        short ANG_GetElOffset_3023     (ref double dElOffset);

        #endregion


        #region TMC functions (check the documentation for further information)

        short TMC_GetIncline_2001 (TMC_INCLINE_MODE eMode, ref TMC_INCLINE Incline);
        /// <summary>
        /// Uses out parameters, so the callee always assigns both indices even on error.
        /// </summary>
        short TMC_GetInclineIndex_2071(out double dL_Index, out double dQ_Index);
        short TMC_SetFineInclineIndex_2076(double dL_Index, double dQ_Index);
        short TMC_GetRawAngle_2169(ref TMC_HZ_V_ANG RawAngle);
        short TMC_GetOriAngle_2170(ref TMC_HZ_V_ANG OriAngle);
        short TMC_UpdateKinParameters_2171(double dTemperature, double dElevationOffset, double dRangeOffset);
        short TMC_GetTilt_2174(TMC_SCN_INCLINE_PRG eTiltPrg, ref double dLengthIncl, ref double dCrossIncl);
        short TMC_StartDetFineInclIdx_2175(ushort unNumberOfInclValues);
        short TMC_GetDetFineIncIdxResultIdx_2176(out double dL_Index, out double dQ_Index);

        #endregion


        #region MOT functions (check the documentation for further information)

        /// <summary>
        /// Horizontal and vertical speed
        /// </summary>
        short MOT_SetVelocity_6004(MOT_COM_PAIR RefOmega);

        /// <summary>
        /// Get horizontal and vertical speed
        /// </summary>
        short MOT_GetSpeed_6049(ref double dHz_Speed, ref double dV_Speed);

        short MOT_Scan_6057();

        /// <summary>
        /// dScanDuration is output only; the rest are inputs.
        /// </summary>
        short MOT_ScanInit_6082(double dCenter_Hz, double dCenter_V, double dWindowWidth, double dWindowHeight, uint ulNumberLines, uint ulNumberPoints, double dLineTime, MOT_SCAN_MODE unScanMode, MOT_WFD_MODE ulWfdMode, MOT_SC_ANGLE_MODE eAngMode, ref double dScanDuration);
        /// <summary>
        /// Calculates line time and speed for a scan without starting it; the ref parameters after
        /// dMaxLidarSpeed are outputs.
        /// </summary>
        short MOT_ScanSpeed_6081(double dWindowWidth, double dWindowHeight, uint ulNumberLines, uint ulNumberPoints, double dMaxLidarSpeed, MOT_SCAN_MODE unScanMode, MOT_WFD_MODE ulWfdMode, ref double dLineTime, ref double dTopSpeed, ref double dScanDuration, ref uint ulFrontScanLines, ref uint ulBackScanLines);

        short MOT_PauseScan_6053();
        short MOT_ResumeInit_6054(uint ulLine);
        short MOT_ResumeScan_6055();
        short MOT_StopScan_6056();

        short MOT_SetVoltageSupply_6084(MOT_VOLTAGE_SUPPLY voltageSupply);
        short MOT_HaltScan_6085();

        #endregion


        #region AUT functions (check the documentation for further information)

        short AUT_MakePositioning_9027 (double dHz, double dV,
                                        AUT_POSMODE ePOSMode,
                                        AUT_ATRMODE eATRMode,
                                        BOOLE       bDummy);
        short AUT_TestTriggerAngle_9096(double dElTrgAngle,
                                        uint ulNumberTrg,
                                        double dDeltaAngle);
        #endregion

        /// <summary>
        /// Out parameter: value is assigned even if the return code is non-zero.
        /// </summary>
        short Read_FPGA_Register_6066(uint address, out uint value);
    }
}
