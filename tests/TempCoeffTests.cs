namespace SetADPTempCoeff.Tests
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using Xunit;

    /// <summary>
    /// Each test starts the stand-in instrument in a folder of its own, with its own calibration
    /// file, and runs the built program there as users do, or GeoCom's own calls.
    /// </summary>
    public class TempCoeffTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets a fresh temporary
        /// folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        private string CalFile => Path.Combine(folder, "cal.txt");

        private string Run(string[] calValues, string instrumentArgs, string programArgs)
        {
            File.WriteAllLines(CalFile, calValues);
            using Process instrument = Start("Instrument.dll " + instrumentArgs);
            try
            {
                // Its first line tells that COM<n> is linked.
                instrument.StandardOutput.ReadLine();
                using Process program = Start("SetADPTempCoeff.dll " + programArgs);
                // Reading to the end before WaitForExit keeps a full output pipe from blocking the
                // child.
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return output;
            }
            finally
            {
                instrument.Kill();
                instrument.WaitForExit();
            }
        }

        /// <summary>
        /// Makes GeoCom's calls on COM1 of the stand-in, which answers what it doesn't hold with
        /// 3081 and no data, and returns the requests and replies that it printed.
        /// </summary>
        private string RunCalls(Action<GeoCom> calls)
        {
            File.WriteAllLines(CalFile, new[] { "55" });
            using Process instrument = Start("Instrument.dll 1 cal.txt");
            try
            {
                instrument.StandardOutput.ReadLine();
                // The COM1 link is made in this folder, the instrument's working directory, and
                // nowhere else.
                Directory.SetCurrentDirectory(folder);
                var geoCom = new GeoCom(1);
                calls(geoCom);
                geoCom.COM_CloseConnection();
            }
            finally
            {
                instrument.Kill();
            }
            return instrument.StandardOutput.ReadToEnd();
        }

        private Process Start(string arguments)
        {
            // The dll is expected beside the test assembly, and the rest of the string is passed
            // on as its arguments.
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, arguments))
            {
                WorkingDirectory = folder,
                RedirectStandardOutput = true,
            };
            return Process.Start(info);
        }

        [Fact]
        public void CorrectsTheCoefficientAndStoresIt()
        {
            string output = Run(new[] { "10", "20", "30", "55", "70" }, "1 cal.txt", "62 1 1");

            Assert.Equal("Current temperature coefficient is: 55\n" +
                         "Temperature coefficient will be corrected to \"62\"!\n" +
                         "Current temperature coefficient is: 62\n" +
                         "Save to EEPROM...\n" +
                         "Success!\n", output);
            Assert.Equal(new[] { "10", "20", "30", "62", "70" }, File.ReadAllLines(CalFile));
        }

        [Fact]
        public void FallsBackTo19200WhereTheInstrumentDoesNotHear57600()
        {
            string output = Run(new[] { "10", "20", "30", "55", "70" }, "1 cal.txt 19200", "62 1 1");

            Assert.EndsWith("Success!\n", output);
            Assert.Equal("62", File.ReadAllLines(CalFile)[3]);
        }

        [Fact]
        public void DefaultsFindNoCorrectionNeededOnCom2()
        {
            // With no arguments, the program must use COM2, and it leaves index 3 as it is, since
            // it already holds 62.
            string output = Run(new[] { "10", "20", "30", "62", "70" }, "2 cal.txt", "");

            Assert.Equal("Current temperature coefficient is: 62\nNo correction neccessary.\n", output);
            Assert.Equal(new[] { "10", "20", "30", "62", "70" }, File.ReadAllLines(CalFile));
        }

        [Fact]
        public void ReportsFailureWhereTheInstrumentHoldsNoIndex3()
        {
            // Only indices 0 to 2 are held, so 1105 is answered with code 2 and the file stays
            // unchanged.
            string output = Run(new[] { "10", "20", "30" }, "1 cal.txt", "62 1 1");

            Assert.EndsWith("Setting of temperature coefficient failed!\n", output);
            Assert.Equal(new[] { "10", "20", "30" }, File.ReadAllLines(CalFile));
        }

        [Fact]
        public void GivesUpOnAPortOutOfRangeAfterItsRetries()
        {
            // No COM7 link exists in the folder, so opening the port fails.
            string output = Run(new[] { "55" }, "1 cal.txt", "62 1 7");

            Assert.Equal("Open ComPort failed! Retry in 10 Seconds.\n", output);
        }

        [Fact]
        public void SendsNumbersInTheProtocolsFormUnderADecimalCommaCulture()
        {
            double scanDuration = 0;
            string log = RunCalls(geoCom =>
            {
                // de-DE formats 0.5 as "0,5", so the logged "0.5" shows the numbers are written in
                // invariant form.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(3081, geoCom.ANG_SetElOffset_3022(0.5, BOOLE.TRUE));
                Assert.Equal(3081, geoCom.MOT_ScanInit_6058(1.5, 0, 0, 0, 1, 1, 0, MOT_SCAN_MODE.SAWTOOTH, ref scanDuration));
            });

            // The log line reads "answered: <request> with <reply>", so " with" pins these
            // parameters at the end of the request.
            Assert.Contains(",3022,2:0.5,1 with", log);
            Assert.Contains(",6058,3:1.5,0,0,0,1,1,0,0 with", log);
        }

        [Fact]
        public void ReturnsTheInstrumentsCodeWhereItsReplyHoldsNoData()
        {
            double lengthIncline = 0, crossIncline = 0;
            int statusWord = 0, error = 0;
            RunCalls(geoCom =>
            {
                Assert.Equal(3081, geoCom.TMC_GetTilt_2174(TMC_SCN_INCLINE_PRG.TILT_MODE_RAW, ref lengthIncline, ref crossIncline));
                Assert.Equal(3081, geoCom.CSV_GetStatusInfo_5115(ref statusWord, ref error));
                Assert.Equal(3081, geoCom.Read_FPGA_Register_6066(255, out _));
            });
        }
    }
}
