namespace SetADPTempCoeff
{
    using System;
    using System.IO.Ports;

    class CommPort
    {
        private const string NewLineSquence = "\r\n";

        SerialPort serialPort;
        
        public void CreateAndOpen(byte portNo, int baudRate)
        {
            // portNo is a byte, so only COM0 to COM255 can be formed.
            string portName = String.Format("COM{0}", portNo);
            serialPort = new SerialPort(portName, baudRate);
            serialPort.Open();
            // Clears stale bytes left from earlier sessions so the first ReadLine does not return
            // an old reply.
            serialPort.DiscardInBuffer();
            serialPort.DiscardOutBuffer();
            // NewLine must match what WriteLine appends, since SerialPort.ReadLine splits on this
            // sequence.
            serialPort.NewLine = NewLineSquence;
        }

        /// <summary>
        /// read to line end
        /// </summary>
        public string ReadLine()
        {
            // should hardly return, but we give the freedom to do so
            // specifying a huge value would be a too strange.
            return ReadLine(0);
        }

        /// <summary>
        /// A value of 0 means wait forever (-1 is SerialPort.InfiniteTimeout); fractional
        /// milliseconds are truncated by the cast.
        /// </summary>
        public string ReadLine(double timeOutms)
        {
            // when no time out specfied use infinite time out
            if (0 == timeOutms)
                timeOutms = -1;

            // specify read time out
            serialPort.ReadTimeout = (int)timeOutms;
            // Throws TimeoutException when the timeout elapses before a CR/LF arrives.
            return serialPort.ReadLine();
        }

        public void WriteLine(string toTransmit)
        {
            // Appends CR/LF explicitly instead of using SerialPort.WriteLine, so the terminator
            // does not depend on NewLine being set.
            string toTransmitCrLf = toTransmit + NewLineSquence;
            serialPort.Write(toTransmitCrLf);
        }

        public void Close()
        {
            serialPort.Close();
        }
    }
}
