/*
 * Takes the call signs, locator, band and frequency from the window into the static settings in
 * info, then sets web.update so the background poller fetches again. The designer's 100 ms timer
 * drives the serial modem. While no port is open, each tick tries Open. Once a port is open, each
 * tick reads one line, checks it against the unconfirmed settings frame and lets WriteSerial send
 * or resend that frame. The same tick refills both spot lists whenever the poller flags new data,
 * and closing the form stops the timer before the poller.
 */
using System;
using System.Windows.Forms;

namespace wsprlinux
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Internal so that FormTests can check Runthread after Close; SpotTests shows a new
        /// webthread polling as soon as update is set.
        /// </summary>
        internal webthread web = new webthread();
        serial modem = new serial();
        /// <summary>
        /// Bound as DataSource of lbRx and lbTx, so the list boxes show whatever ShowSpots puts in.
        /// </summary>
        kmBindingList<string> rxdata = new kmBindingList<string>();
        kmBindingList<string> txdata = new kmBindingList<string>();

        public Form1()
        {
            InitializeComponent();
            cbBand.SelectedItem = info.band;
            tbQrg.Text = info.qrg;
            // The sources are bound before ShowSpots runs, so the spots already held appear at
            // start.
            lbRx.DataSource = rxdata;
            lbTx.DataSource = txdata;
            ShowSpots();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // A bad field is named and nothing is taken over.
            if (!info.CheckCallsign(tbMyCall.Text))
            {
                lblMessage.Text = "Invalid own call";
                return;
            }
            if (!info.CheckCallsign(tbFriendCall.Text))
            {
                lblMessage.Text = "Invalid friend's call";
                return;
            }
            if (!info.CheckQTHloc(tbQthLoc.Text))
            {
                lblMessage.Text = "Invalid QTH locator";
                return;
            }
            // Only a positive number passes: "10,1387" gives 10.1387, while "1,234.5" gives 0 and
            // is refused.
            if (info.MyToDouble(tbQrg.Text) <= 0)
            {
                lblMessage.Text = "Invalid QRG";
                return;
            }
            lblMessage.Text = "";

            // The stored values are upper-cased and trimmed, so " dl1abc" becomes "DL1ABC";
            // callsign and mycall get the same value.
            info.callsign = info.mycall = tbMyCall.Text.ToUpper().Trim();
            info.friendcallsign = tbFriendCall.Text.ToUpper().Trim();
            info.qthloc = tbQthLoc.Text.ToUpper().Trim();
            // The frequency is kept as typed apart from trimming, so a comma decimal reaches the
            // frame unchanged.
            info.qrg = tbQrg.Text.Trim();
            info.band = cbBand.Text;
            web.update = true;

            // The frame stays queued and is resent until the modem confirms it.
            if (info.modemportopen)
                modem.WriteSerialFrame("S" + info.callsign + " " + info.qthloc + " " + info.qrg);
        }

        /// <summary>
        /// CheckConfirmation sees lines only while a frame waits for confirmation. WriteSerial is
        /// called on every tick, and ModemTests shows an unconfirmed frame sent again about forty
        /// calls later, which is some four seconds at this interval.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!info.modemportopen)
            {
                modem.Open();
            }
            else
            {
                string s = modem.ReadSerial();
                if (!String.IsNullOrEmpty(s))
                {
                    lblModemLine.Text = s;
                    if (!modem.IsReady())
                        modem.CheckConfirmation(s);
                }
                modem.WriteSerial();
            }
            // The label is set on every tick, so it also shows a port that ReadSerial gave up
            // after silence or unplugging.
            lblModem.Text = info.modemportopen ? "Modem connected on " + info.SerialPortname : "Searching for modem ...";

            if (web.newdata)
                ShowSpots();
        }

        void ShowSpots()
        {
            // Each list is emptied before it is refilled, so rows never pile up across refreshes.
            // RX rows use GetText and TX rows use GetTextTX.
            rxdata.Clear();
            rxdata.kmAdd(web.getRxData().ConvertAll(x => x.GetText()));
            txdata.Clear();
            txdata.kmAdd(web.getTxData().ConvertAll(x => x.GetTextTX()));
            lblRxTitle.Text = lblTxTitle.Text = new CallListEntry().GetTitle();

            lblStatistics.Text = "Spots " + web.firsttime + " to " + web.lasttime + "\n"
                + "RX: " + info.mycall + " " + web.myRXspots + " spots from " + web.myRXcallsNum + " stations, "
                + info.friendcallsign + " " + web.urRXspots + " spots from " + web.urRXcallsNum + " stations\n"
                + "TX: " + info.mycall + " " + web.myTXspots + " spots by " + web.myTXcallsNum + " stations, "
                + info.friendcallsign + " " + web.urTXspots + " spots by " + web.urTXcallsNum + " stations";
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer first ends modem handling and list refreshes. web.Stop then ends
            // the poller, which FormTests checks through Runthread being false.
            timer1.Stop();
            web.Stop();
        }
    }
}
