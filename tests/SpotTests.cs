using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

namespace wsprlinux.Tests
{
    public class SpotTests
    {
        [Fact]
        public void PollShowsOwnAndFriendsSpotsOfTheLastSixHoursOnOneRowASlot()
        {
            using (Stub wsprnet = Stub.Wsprnet())
            {
                info.wsprneturl = wsprnet.url;
                info.mycall = "DL1ABC";
                info.friendcallsign = "DK2XYZ";
                info.band = "30";
                webthread web = new webthread();
                // Setting update starts a poll, and newdata reports that the poll has finished.
                web.update = true;
                Stub.WaitFor(() => web.newdata);
                // A refresh leaves the lists alone while the window copies them.
                lock (info.listlock)
                {
                    web.update = true;
                    // The 300 ms give the requested refresh time to run while the lock is held.
                    Thread.Sleep(300);
                    Assert.Equal(4, web.getRxData().Count);
                }
                // Stopped so that no further poll changes the lists during the checks below.
                web.Stop();

                // Oldest first; the friend's oldest spot is the last row of its page.
                Assert.Equal(new[] { "/EA8FFF", "/F5CCC", "OH1BBB/", "G4AAA/G4AAA" },
                    web.getRxData().ConvertAll(x => x.call + "/" + x.f_call));
                // A row with both sides filled merges one counterpart shared by own and friend's
                // call, such as G4AAA, into a single row.
                Assert.Equal(new[] { "/SM5DDD", "G4AAA/G4AAA" },
                    web.getTxData().ConvertAll(x => x.reporter + "/" + x.f_reporter));
                // The order is own RX spots and stations, friend RX, own TX, friend TX. Own RX
                // counts OH1BBB and G4AAA as 2, friend RX counts EA8FFF, F5CCC and G4AAA as 3, own
                // TX counts G4AAA as 1, and friend TX counts SM5DDD and G4AAA as 2.
                Assert.Equal(new[] { 2, 2, 3, 3, 1, 1, 2, 2 }, new[] { web.myRXspots, web.myRXcallsNum,
                    web.urRXspots, web.urRXcallsNum, web.myTXspots, web.myTXcallsNum, web.urTXspots, web.urTXcallsNum });
            }
        }

        /// <summary>
        /// Builds a quoted, semicolon-separated spot line from the given time, transmitting call
        /// and reporter, with fixed values for the other fields. It then passes that line to the
        /// private insertIntoList together with the call whose page it came from.
        /// </summary>
        static void Insert(webthread web, string time, string call, string reporter, string polled)
        {
            CallListEntry ce = new CallListEntry("\"" + time + "\";\"" + call + "\";\"10.1402\";\"-20\";\"0\";\"JO62\";\"23\";\"0.2\";\""
                + reporter + "\";\"IO91\";\"900\";\"559\";");
            typeof(webthread).GetMethod("insertIntoList", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(web, new object[] { ce, polled });
        }

        [Fact]
        public void RepeatedSpotsAreNotDoubledAndFriendSpotsOfAnotherCounterpartStayApart()
        {
            info.mycall = "DL1ABC";
            info.friendcallsign = "DK2XYZ";
            webthread web = new webthread();
            // Stopped before inserting, so the poller does not touch the lists while rows are
            // added by hand.
            web.Stop();
            // Each spot is inserted twice and must still give one row. G4AAA heard by the own call
            // and F5CCC heard by the friend differ in counterpart, so they stay two rows.
            Insert(web, "2026-12-13 10:00", "G4AAA", "DL1ABC", "DL1ABC");
            Insert(web, "2026-12-13 10:00", "G4AAA", "DL1ABC", "DL1ABC");
            Insert(web, "2026-12-13 10:00", "F5CCC", "DK2XYZ", "DK2XYZ");
            Insert(web, "2026-12-13 10:00", "F5CCC", "DK2XYZ", "DK2XYZ");
            Insert(web, "2026-12-13 10:00", "DL1ABC", "SM5DDD", "DL1ABC");
            Insert(web, "2026-12-13 10:00", "DL1ABC", "SM5DDD", "DL1ABC");
            Insert(web, "2026-12-13 10:00", "DK2XYZ", "G4AAA", "DK2XYZ");
            Insert(web, "2026-12-13 10:00", "DK2XYZ", "G4AAA", "DK2XYZ");

            Assert.Equal(new[] { "G4AAA/", "/F5CCC" }, web.getRxData().ConvertAll(x => x.call + "/" + x.f_call));
            Assert.Equal(new[] { "SM5DDD/", "/G4AAA" }, web.getTxData().ConvertAll(x => x.reporter + "/" + x.f_reporter));
        }

        [Fact]
        public void ChecktimeKeepsSpotsYoungerThanSixHours()
        {
            webthread web = new webthread();
            web.Stop();
            MethodInfo checktime = typeof(webthread).GetMethod("checktime", BindingFlags.NonPublic | BindingFlags.Instance);
            // checktime is called with a fixed noon as now and a window of 6 hours.
            Func<string, bool> young = t => (bool)checktime.Invoke(web, new object[] { t, new DateTime(2026, 12, 13, 12, 0, 0), 6 });

            // 06:30 is 5.5 hours old and is kept.
            Assert.True(young("2026-12-13 06:30"));
            // Exactly 6 hours old is refused, so the boundary itself falls outside the window.
            Assert.False(young("2026-12-13 06:00"));
            Assert.False(young("2026-12-12 11:00"));
            // A time after now is kept.
            Assert.True(young("2026-12-13 12:30"));
        }
    }
}
