/*
 * Reads the EDM calibration value at index 3 over a GeoCom connection and, if it differs from the
 * wanted temperature coefficient, writes the new value, reads it back and stores the calibration.
 * Main takes optional arguments, then repeats connect-and-set until one attempt finishes without
 * an exception or the retries are used up.
 */
using System.Threading;

namespace SetADPTempCoeff
{
    using System;

    class Program
    {
        static void Main(string[] args)
        {
            int setTempCoeff = 62;
            int comPort = 2;
            int reCon = 5;
            // Arguments apply only when exactly three are given, in the order coefficient, retry
            // count, port number; for example "70 3 1" sets 70 with three tries on COM1.
            if (3 == args.Length)
            {
                comPort = Convert.ToInt32(args[2]);
                reCon = Convert.ToInt32(args[1]);
                setTempCoeff = Convert.ToInt32(args[0]);
            }
            GeoCom geoCom = null;
            do
            {
                try
                {
                    // Any exception, including one from SetTempCoeff after a successful open,
                    // closes the port and leads to a retry.
                    geoCom = new GeoCom(comPort);
                    SetTempCoeff(geoCom, setTempCoeff);
                }
                catch (Exception)
                {
                    geoCom?.COM_CloseConnection();
                    geoCom = null;
                    // Each failure uses one retry and waits 10 seconds, so the default of 5 allows
                    // at most five attempts.
                    reCon--;
                    Console.WriteLine("Open ComPort failed! Retry in 10 Seconds.");
                    Thread.Sleep(10000);
                }

            } while (geoCom == null && reCon > 0);
        }

        private static void SetTempCoeff(GeoCom geoCom, int setTempCoeff)
        {
            int currentTempCoeff = 0;
            string strValue = "0";
            
            uint index = 3u;
            geoCom.EDM_GetCalValue_1105(index, ref strValue);
            // A non-numeric reply makes Convert.ToInt32 throw, which Main counts as a failed
            // attempt.
            currentTempCoeff = Convert.ToInt32(strValue);
            Console.WriteLine("Current temperature coefficient is: {0}", currentTempCoeff);
            if (setTempCoeff != currentTempCoeff)
            {
                Console.WriteLine("Temperature coefficient will be corrected to \"{0}\"!", setTempCoeff);
                strValue = Convert.ToString(setTempCoeff);
                if (0 == geoCom.EDM_SetCalValue_1104(index, strValue))
                {
                    geoCom.EDM_GetCalValue_1105(index, ref strValue);
                    Console.WriteLine("Current temperature coefficient is: {0}", Convert.ToInt32(strValue));

                    Console.WriteLine("Save to EEPROM...");
                    // Storing happens only after the set returned 0 (GRC_OK).
                    if (0 == geoCom.EDM_StoreCalibration_1102())
                        Console.WriteLine("Success!");
                    else Console.WriteLine("Failed!");
                }
                else
                    Console.WriteLine("Setting of temperature coefficient failed!");
            }
            else
                Console.WriteLine("No correction neccessary.");
        }
    }

}
