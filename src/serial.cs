/*
 * Runs a framed serial link to a USB device. OpenSerial is called repeatedly: it opens the next
 * port whose name contains USB and sends a "C" frame, then over later calls waits for a line
 * starting with "#" before setting info.modemportopen. Frames queued by WriteSerialFrame are sent
 * one at a time by WriteSerial until CheckConfirmation matches a reply. ReadSerial returns
 * received lines and drops the link after a silence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace wsprlinux
{
    class serial
    {
        /// <summary>
        /// Counts OpenSerial calls made after any instance first got a link, because wasopen is
        /// static.
        /// </summary>
        public int stat_serporterrs = 0;
        /// <summary>
        /// 0 means no handshake is pending; 1 means the port is open and waiting for the "#" line.
        /// </summary>
        int openstatus = 0;
        /// <summary>
        /// Counts OpenSerial calls spent waiting. At 5 the attempt ends and the next call tries
        /// another port.
        /// </summary>
        int waittime = 0;
        static bool wasopen = false;

        SerialPort sp = new SerialPort();

        /// <summary>
        /// Returns true at once while the link is up. Otherwise it advances the handshake by one
        /// step, so callers repeat it until it returns true.
        /// </summary>
        public bool Open()
        {
            if (info.modemportopen)
                return true;

            return OpenSerial();
        }

        //////////////////////////////////////////////
        ///Serial interface
        ///
        public bool OpenSerial()
        {
            try
            {
                if (wasopen)
                    stat_serporterrs++;

                if (openstatus == 0)
                {
                    if (sp.IsOpen)
                        try { sp.Close(); }
                        catch { }
                    string portname = NextPortName();

                    // Ports without USB in the name fail this call; the next call moves on to the
                    // next index.
                    if (!portname.Contains("USB"))
                        return false;

                    sp.PortName = portname;
                    sp.BaudRate = 115200;
                    sp.WriteBufferSize = 10;
                    sp.ReadTimeout = 10;
                    sp.WriteTimeout = 1000;
                    sp.Handshake = Handshake.None;

                    if (Environment.OSVersion.VersionString.Contains("indow"))
                        sp.ReceivedBytesThreshold = 1; //needed for windows, else thousands of events!
                    try
                    {
                        // If Open throws, openstatus stays 0 and the next call tries the next
                        // port. The "C" frame bypasses the queue.
                        sp.Open();
                        WriteSerialFrameInit("C");
                        Thread.Sleep(250);
                        openstatus = 1;
                        waittime = 0;
                    }
                    catch
                        { };
                }

                if (openstatus == 1)
                {
                    waittime++;
                    if (waittime >= 5)
                        openstatus = 0;

                    // A reply is read only once at least three bytes are waiting. A ReadLine
                    // timeout ends this attempt.
                    if (sp.BytesToRead >= 3)
                    {
                        String str = "";
                        try { str = sp.ReadLine(); }
                        catch { openstatus = 0; return false; }
                        if (str.StartsWith("#"))
                        {
                            info.modemportopen = true;
                            openstatus = 0; waittime = 0;
                            // The five seconds without data count from here, not from a line of an earlier link.
                            firsttick = true;
                            wasopen = true;
                            WriteSerialFrameInit("A");
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        bool firsttick = true;
        /// <summary>
        /// Returns one received line, or null when the link is down, nothing is waiting, or a read
        /// fails. The first null after connecting starts the silence timer and each line restarts
        /// it; 50,000,000 ticks at 100 ns per tick is 5 s.
        /// </summary>
        public string ReadSerial()
        {
            int by = 0;
            if (info.modemportopen == false)
                return null;

            try
            {
                if (sp.IsOpen == false)
                {
                    info.modemportopen = false;
                    openstatus = 0;
                    return null;
                }
                by = sp.BytesToRead;

                // ReadLine throws rather than returning null, so no waiting byte counts as no data.
                String str = null;
                // If bytes are waiting but no newline arrives within the 10 ms ReadTimeout,
                // ReadLine throws. The generic catch then returns null without updating the timer.
                if (by != 0)
                    str = sp.ReadLine();
                if (str == null)
                {
                    if (firsttick == true)
                        oldtick = DateTime.Now.Ticks;
                    DateTime nowtick = DateTime.Now;
                    long diff = nowtick.Ticks - oldtick;
                    if (diff > 50000000)
                    {
                        //no data for more than 5 seconds
                        info.modemportopen = false;
                        openstatus = 0;
                        firsttick = true;
                        return null;
                    }

                    firsttick = false;
                    return null;
                }
                oldtick = DateTime.Now.Ticks;
                return str;
            }
            catch (IOException)
            {
                info.modemportopen = false;
                openstatus = 0;
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Running CRC register shared by both CRC methods, so their calls must not overlap.
        /// </summary>
        uint reg32 = 0xFFFFFFFF;
        /// <summary>
        /// Feeds one byte, least significant bit first, into reg32 using the reflected CRC-32
        /// polynomial. For each bit the register shifts right and is XORed with the polynomial when
        /// its low bit differs from the data bit.
        /// </summary>
        uint crc32_bytecalc(byte bty)
        {
            uint polynom = 0xEDB88320;

            for (int i = 0; i < 8; i++)
            {
                if ((reg32 & 0x01) != (bty & 0x01))
                    reg32 = (reg32 >> 1) ^ polynom;
                else
                    reg32 = (reg32 >> 1);
                bty = (byte)(bty >> 1);
            }

            return reg32 ^ 0xFFFFFFFF;
        }
        /// <summary>
        /// CRC-32 over len bytes from offset: the register starts at all ones and the result is
        /// inverted at the end. An empty range therefore gives 0.
        /// </summary>
        uint crc32_messagecalc(byte[] data, int offset, int len)
        {
            reg32 = 0xFFFFFFFF; //start value
            for (int idx = offset; idx < (len + offset); idx++)
                crc32_bytecalc(data[idx]);
            return reg32 ^ 0xFFFFFFFF;
        }


        public void WriteSerialFrameInit(string s)
        {
            try
            {
                byte[] buf = StringToByteArray(s);
                WriteSerialFrameInit(buf, buf.Length);
            }
            catch
            { };
        }
        public byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return enc.GetBytes(str);
        }
        /// <summary>
        /// Frame layout is four fixed header bytes, one length byte, the payload, and then the
        /// payload's CRC-32 with the least significant byte first. A one-character payload such as
        /// "C" makes a 10-byte frame.
        /// </summary>
        public void WriteSerialFrameInit(byte[] b, int len)
        {
            byte[] buf = new byte[len + 9];

            buf[0] = 78;
            buf[1] = 122;
            buf[2] = 231;
            buf[3] = 69;
            buf[4] = (byte)len;

            int i;
            for (i = 0; i < len; i++)
                buf[5 + i] = b[i];
            uint crc32 = crc32_messagecalc(buf, 5, len);

            buf[5 + len] = (byte)(crc32 & 0xFF);
            buf[6 + len] = (byte)((crc32 >> 8) & 0xFF);
            buf[7 + len] = (byte)((crc32 >> 16) & 0xFF);
            buf[8 + len] = (byte)((crc32 >> 24) & 0xFF);

            sp.Write(buf, 0, buf.Length);
        }

        public void WriteSerialFrame(string s)
        {
            try
            {
                byte[] buf = StringToByteArray(s);
                WriteSerialFrame(buf, buf.Length);
            }
            catch
            { };
        }
        /// <summary>
        /// Builds the same frame as WriteSerialFrameInit, but queues it for WriteSerial instead of
        /// writing it now.
        /// </summary>
        public void WriteSerialFrame(byte[] b, int len)
        {
            byte[] buf = new byte[len + 9];

            buf[0] = 78;
            buf[1] = 122;
            buf[2] = 231;
            buf[3] = 69;
            buf[4] = (byte)len;

            int i;
            for (i = 0; i < len; i++)
                buf[5 + i] = b[i];
            uint crc32 = crc32_messagecalc(buf, 5, len);

            buf[5 + len] = (byte)(crc32 & 0xFF);
            buf[6 + len] = (byte)((crc32 >> 8) & 0xFF);
            buf[7 + len] = (byte)((crc32 >> 16) & 0xFF);
            buf[8 + len] = (byte)((crc32 >> 24) & 0xFF);

            WriteSerialBuffer(buf);
        }

        Queue<byte[]> txbuf = new Queue<byte[]>();
        public void WriteSerialBuffer(byte[] b)
        {
            txbuf.Enqueue(b);
        }
        int txto = 0;
        /// <summary>
        /// First payload byte of the frame last sent, which CheckConfirmation matches against; 0
        /// once a confirmation has been taken.
        /// </summary>
        byte lastcmd = 0;
        public void WriteSerial()
        {
            if (txbuf.Count == 0)
                return;
            if (txto > 0)
            {
                txto--;
                return;
            }
            byte[] b = txbuf.Peek();
            lastcmd = b[5];
            try
            {
                if (sp.IsOpen == false)
                {
                    info.modemportopen = false;
                    openstatus = 0;
                    return;
                }
                sp.Write(b, 0, b.Length);
                // Unless it is confirmed first, the same head frame is resent on the 41st
                // WriteSerial call after this one.
                txto = 40;
            }
            catch (InvalidOperationException)
            {
                info.modemportopen = false;
                openstatus = 0;
            }
            catch (IOException)
            {
                info.modemportopen = false;
                openstatus = 0;
            }
            catch
            { };
        }

        /// <summary>
        /// Compares the first character of a reply with lastcmd. A match removes the head frame and
        /// lets the next frame go out on the next WriteSerial call. An empty string throws.
        /// </summary>
        public void CheckConfirmation(string s)
        {
            byte replybyte = Convert.ToByte(s[0]);

            if (replybyte == lastcmd)
            {
                txbuf.Dequeue();
                txto = 0;
                // A second confirmation of the same frame must not take the next, unsent one.
                lastcmd = 0;
            }

        }

        public bool IsReady()
        {
            if (txbuf.Count == 0)
                return true;
            return false;
        }

        long oldtick = 0;
        int portidx = 0;

        /// <summary>
        /// Cycles through the current port list, and the index is incremented before use, so the
        /// first call returns index 1. With ports A, B and C the calls return B, C, A, B. With no
        /// ports, reading element 0 throws, and OpenSerial's outer catch turns that into false.
        /// </summary>
        public string NextPortName()
        {
            string[] allPortNames = System.IO.Ports.SerialPort.GetPortNames();

            portidx++;
            if (portidx >= allPortNames.Length)
                portidx = 0;

            string portname = allPortNames[portidx];
            info.SerialPortname = portname;
            return portname;
        }
    }
}
