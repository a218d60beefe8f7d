using System;
using System.Text.RegularExpressions;
using Xunit;

namespace wsprlinux.Tests
{
    public class ModemTests
    {
        const string settings = "SDL1ABC JO62QN 10.1387";

        static serial Connect()
        {
            // Cleared so that Open searches again, even if an earlier test left the flag set.
            info.modemportopen = false;
            serial modem = new serial();
            Stub.WaitFor(() => modem.Open());
            Assert.Equal("/dev/ttyUSB9", info.SerialPortname);
            modem.WriteSerialFrame(settings);
            return modem;
        }

        static int Received(Stub stub)
        {
            // Each "received: " line carrying the frame counts as one sending.
            return Regex.Matches(stub.Output, "received: " + settings).Count;
        }

        [Fact]
        public void SettingsFrameIsSentUntilTheModemConfirmsIt()
        {
            using (Stub stub = new Stub("modem.py /dev/ttyUSB9"))
            {
                serial modem = Connect();
                Assert.False(modem.IsReady());
                // As the window's timer does: lines other than the confirmation leave the frame queued.
                Stub.WaitFor(() =>
                {
                    string line = modem.ReadSerial();
                    if (!String.IsNullOrEmpty(line) && !modem.IsReady())
                        modem.CheckConfirmation(line);
                    modem.WriteSerial();
                    return modem.IsReady();
                });
                // Fifty further calls exceed the resend gap, so a confirmed frame that stayed
                // queued would show up as a second sending.
                for (int i = 0; i < 50; i++)
                    modem.WriteSerial();
                Stub.WaitFor(() => Received(stub) > 0);
                Assert.Equal(1, Received(stub));
            }
        }

        [Fact]
        public void AnUnconfirmedFrameIsResentAfterFortyCalls()
        {
            using (Stub stub = new Stub("modem.py /dev/ttyUSB9"))
            {
                serial modem = Connect();
                // Forty-one calls bring the first sending; the single call after that brings the
                // second, and the frame still counts as unconfirmed.
                for (int i = 0; i < 41; i++)
                    modem.WriteSerial();
                Stub.WaitFor(() => Received(stub) == 1);
                modem.WriteSerial();
                Stub.WaitFor(() => Received(stub) == 2);
                Assert.False(modem.IsReady());

                // Both sendings are confirmed before the next frame goes out: the second confirmation
                // leaves that frame queued.
                modem.WriteSerialFrame(settings);
                // Only lines starting with "S" are passed on and counted, so the two echoes of the
                // earlier sendings are confirmed while the new frame is queued.
                int confirmations = 0;
                Stub.WaitFor(() =>
                {
                    string line = modem.ReadSerial();
                    if (line != null && line.StartsWith("S"))
                    {
                        modem.CheckConfirmation(line);
                        confirmations++;
                    }
                    return confirmations == 2;
                });
                Assert.False(modem.IsReady());
            }
        }

        [Fact]
        public void ASilentOrUnpluggedModemIsSearchedAgain()
        {
            using (Stub stub = new Stub("modem.py /dev/ttyUSB9"))
            {
                serial modem = Connect();
                // A modem that hangs says nothing: after five seconds the port is let go.
                stub.Signal("STOP");
                Stub.WaitFor(() => { modem.ReadSerial(); return !info.modemportopen; });
                stub.Signal("CONT");
                Stub.WaitFor(() => modem.Open());
                stub.Dispose();
                modem.ReadSerial();
                Assert.False(info.modemportopen);
            }
        }
    }
}
