using System.Windows.Forms;
using Xunit;

namespace wsprlinux.Tests
{
    public class FormTests
    {
        [Fact]
        public void ApplyRefusesABadFieldThenShowsTheSpotsAndCloseStopsThePoller()
        {
            using (Stub wsprnet = Stub.Wsprnet())
            {
                info.wsprneturl = wsprnet.url;
                // "?" marks the old value, so the test can see that a refused Apply changes
                // nothing.
                info.callsign = info.mycall = info.friendcallsign = "?";
                Form1 form = new Form1();
                form.Show();
                form.tbMyCall.Text = " dl1abc";
                form.tbFriendCall.Text = "DK2XYZ";
                // Five characters fail CheckQTHloc; the call signs checked before it pass, so the
                // message names the locator.
                form.tbQthLoc.Text = "JO62Q";
                form.cbBand.SelectedItem = "30";
                // A comma decimal, which MyToDouble reads as 10.1387.
                form.tbQrg.Text = "10,1387";

                form.btnApply.PerformClick();
                Assert.Equal("Invalid QTH locator", form.lblMessage.Text);
                Assert.Equal("?", info.mycall);

                form.tbQthLoc.Text = "JO62QN";
                form.btnApply.PerformClick();
                Assert.Equal("", form.lblMessage.Text);
                Assert.Equal("DL1ABC", info.mycall);
                Assert.Equal("DL1ABC", info.callsign);
                Assert.Equal("DK2XYZ", info.friendcallsign);
                Assert.Equal("JO62QN", info.qthloc);
                Assert.Equal("30", info.band);

                // The timer hands the poller's new data to the lists.
                Stub.WaitFor(() => { Application.DoEvents(); return form.lbTx.Items.Count > 0; });
                Assert.Equal(4, form.lbRx.Items.Count);
                Assert.Equal(2, form.lbTx.Items.Count);
                Assert.Contains("DK2XYZ 3 spots from 3 stations", form.lblStatistics.Text);

                form.Close();
                Assert.False(form.web.Runthread);
            }
        }

        [Fact]
        public void StationFieldRules()
        {
            Assert.True(info.CheckCallsign(" ab1cd "));
            // Lower case and surrounding spaces pass; "K12", a nine-character call and a call with
            // a hyphen are refused.
            Assert.False(info.CheckCallsign("K12"));
            Assert.False(info.CheckCallsign("DL1ABCDEF"));
            Assert.False(info.CheckCallsign("DL1-AB"));
            Assert.True(info.CheckQTHloc("jo62qn"));
            Assert.False(info.CheckQTHloc("JO62Q1"));
            Assert.Equal(10.1387, info.MyToDouble("10,1387"));
            // A string with both separators gives 0, which Apply treats as an invalid QRG.
            Assert.Equal(0, info.MyToDouble("1,234.5"));
        }
    }
}
