/*
 * Polls a spot database on a background thread for two callsigns, info.mycall and
 * info.friendcallsign, and merges the rows into a receive list and a transmit list. webloop starts
 * a poll when first or update is set, or at second 52 of an odd UTC minute. pollWspr scrapes the
 * HTML table, builds a CallListEntry for each row and hands it to insertIntoList, which files the
 * row by whether the polled call sent it or reported it. A row of the second call with the same
 * time as an own row is merged into that row as f_ fields. Each cycle then sorts the lists,
 * recomputes the statistics and publishes newdata, and the getters copy the lists under
 * info.listlock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace wsprlinux
{
    class webthread
    {
        Thread getwebthread;

        public int maxlines = 1000;
        /// <summary>
        /// Age limit in hours: older rows are dropped on insert and left out of the statistics.
        /// </summary>
        public int maxtime = 6;
        /// <summary>
        /// Cleared by Stop. webloop tests it every 100 ms, so Join waits for at most one sleep plus
        /// any poll in progress.
        /// </summary>
        public bool Runthread = true;
        public bool first = false;

        /// <summary>
        /// Raised by insertIntoList while a poll runs. It is copied into newdata only after sorting
        /// and statistics are done.
        /// </summary>
        public bool _newdata = false;
        public bool newdata = false;

        /// <summary>
        /// Set from outside to force a clear-and-poll on the next 100 ms tick; reset when that poll
        /// ends.
        /// </summary>
        public bool update = false;

        /// <summary>
        /// Filled by CalcStatistics. "my" is the own call and "ur" the second call; RX counts rows
        /// where that call is the reporter, TX rows where it is the sender.
        /// </summary>
        public int myRXspots = 0;
        public int urRXspots = 0;
        public int myTXspots = 0;
        public int urTXspots = 0;

        public int myRXcallsNum = 0;
        public int myTXcallsNum = 0;
        public int urRXcallsNum = 0;
        public int urTXcallsNum = 0;

        public List<string> myRXcalls = new List<string>();
        public List<string> myTXcalls = new List<string>();
        public List<string> urRXcalls = new List<string>();
        public List<string> urTXcalls = new List<string>();

        List<CallListEntry> rxlist = new List<CallListEntry>(1000);
        List<CallListEntry> txlist = new List<CallListEntry>(1000);
        public string band = "all";
        public string firsttime = "";
        public string lasttime = "";

        public webthread()
        {
            getwebthread = new Thread(webloop);
            getwebthread.Name = "MQ-Handler";
            getwebthread.Start();
        }
        public void Stop()
        {
            Runthread = false;
            getwebthread.Join();
        }

        /// <summary>
        /// Returns a copy of the list, so the caller can enumerate it while the poll thread clears
        /// and refills rxlist. The entries are the same objects, not copies.
        /// </summary>
        public List<CallListEntry> getRxData()
        {
            // Either getter clears this shared flag, so reading one list acknowledges both.
            newdata = false;
            List<CallListEntry> li = new List<CallListEntry>();
            lock (info.listlock)
                rxlist.ForEach(x => li.Add(x));
            return li;
        }

        public List<CallListEntry> getTxData()
        {
            newdata = false;
            List<CallListEntry> li = new List<CallListEntry>();
            lock (info.listlock)
                txlist.ForEach(x => li.Add(x));
            return li;
        }

        void webloop()
        {
            while (Runthread)
            {
                // This poll adds to whatever the lists already hold, without clearing them.
                if (first)
                {
                    first = false;
                    pollWspr(info.mycall, maxlines);
                    pollWspr(info.friendcallsign, maxlines);
                    sortLists();
                    if (_newdata == true)
                        CalcStatistics();
                    newdata = _newdata;
                    _newdata = false;
                }

                DateTime nowtime = DateTime.UtcNow;
                // Fires at second 52 of every odd UTC minute, for example minute 3, second 52. The
                // 100 ms sleep lets the loop see that second.
                if (update == true || (nowtime.Minute % 2 == 1 && nowtime.Second == 52))
                {
                    // This path rebuilds the lists from scratch, so a getter called during the
                    // poll sees them empty or partly filled.
                    lock (info.listlock)
                    {
                        rxlist.Clear();
                        txlist.Clear();
                    }
                    // The own call must be polled first. insertIntoList attaches the second call's
                    // rows to own rows already present and stores any it cannot attach as separate
                    // f_-only rows.
                    pollWspr(info.mycall, maxlines);
                    pollWspr(info.friendcallsign, maxlines);
                    sortLists();
                    if (_newdata == true)
                        CalcStatistics();
                    update = false;
                    newdata = _newdata;
                    _newdata = false;
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Returns false for a call of one character or less (such as the default "?"), for a page
        /// without data rows, and for any exception. Rows inserted before a failure stay in the
        /// lists.
        /// </summary>
        bool pollWspr(string call, int spotnumber)
        {
            if (call.Length <= 1)
                return false;
            string tband = info.band;
            if (tband == "630" || tband == "2200")
                tband = "2190";
            // The call is passed as both findcall and findreporter; insertIntoList then decides
            // for each row which side matched.
            String tmpurl = info.wsprneturl + "/olddb?mode=html&band=" + tband + "&limit=" + spotnumber + "&findcall=" + call + "&findreporter=" + call + "&sort=date";

            try
            {
                WebClient wc = new WebClient();
                Stream strm = wc.OpenRead(tmpurl);
                StreamReader stReader = new StreamReader(strm, Encoding.UTF8, true);
                String str = stReader.ReadToEnd();
                stReader.Close();
                wc.Dispose();
                // Everything before the first data row is dropped. A page without one counts as a
                // failed poll. A row marker is appended so that the last row is closed too.
                int start = str.IndexOf("<tr id=\"evenrow\"><td align=left>&nbsp;", 0);
                if (start == -1)
                    return false;
                str = str.Substring(start) + "<tr id=\"evenrow\"><";
                // Splitting on &nbsp; leaves cell texts and markup pieces. A piece containing
                // row"">< marks a row boundary.
                string[] ar = str.Split(new string[] { "&nbsp;" }, StringSplitOptions.RemoveEmptyEntries);

                int numrows = 0;
                for (int k = 0; k < ar.Length; k++)
                {
                    if (ar[k].Contains("row\"><"))
                        numrows++;
                }

                lock (info.listlock)
                {
                    string line = "";
                    // Text pieces (those not starting with "<") are appended as quoted fields,
                    // each closed by a semicolon. A row-boundary piece turns the collected line
                    // into an entry: pieces A and B followed by a boundary give the line "A";"B";.
                    for (int i = 0; i < ar.Length; i++)
                    {
                        // Lines of ten characters or fewer are not parsed, which skips the empty
                        // line before the first boundary.
                        if (ar[i].Contains("row\"><") && line != null && line.Length > 10)
                        {
                            CallListEntry ce = new CallListEntry(line);
                            // checktime throws on a malformed time, which aborts the rest of this
                            // poll through the catch and returns false.
                            if (!ce.time.StartsWith("2038") && checktime(ce.time, DateTime.UtcNow, maxtime))
                                insertIntoList(ce, call);
                            line = "";
                        }

                        if (!ar[i].StartsWith("<"))
                        {
                            line = line + "\"" + ar[i] + "\";";
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs under info.listlock. For the own call, a row is added unless a row with the same
        /// time and counterpart already exists. For the second call, the row's data are merged into
        /// a matching own row; the row is dropped if an f_-only row already covers it, and
        /// otherwise stored as an f_-only row.
        /// </summary>
        void insertIntoList(CallListEntry ce, string call)
        {
            List<CallListEntry> list = null;
            if (ce.call == call)
            {
                list = txlist;
                if (call == info.mycall)
                {
                    bool found = false;
                    foreach (CallListEntry lce in list)
                    {
                        // Time plus reporter identifies a transmit spot, so a row already held
                        // from an earlier poll, or from earlier in this one, is not added again.
                        if (lce.time == ce.time && lce.reporter == ce.reporter)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        list.Add(ce);
                        _newdata = true;
                        return;
                    }
                }
                if (call == info.friendcallsign)
                {
                    foreach (CallListEntry lce in list)
                    {
                        if (lce.time == ce.time && lce.reporter == ce.reporter)
                        {
                            // Same time and same reporter, so the second call's data fill this
                            // row's f_ fields.
                            lce.AddFriend(ce);
                            _newdata = true;
                            return;
                        }
                    }
                    // f_-only rows have an empty reporter, so the loop above cannot match them;
                    // this loop checks their f_reporter instead.
                    foreach (CallListEntry lce in list)
                    {
                        if (lce.time == ce.time && lce.f_reporter == ce.reporter)
                            return;
                    }
                    ce.ToFriend();
                    list.Add(ce);
                    _newdata = true;
                    return;
                }
            }
            // Not an else: a row that the call both sent and reported can also reach this branch
            // when the branch above did not return.
            if (ce.reporter == call)
            {
                list = rxlist;
                if (call == info.mycall)
                {
                    bool found = false;

                    foreach (CallListEntry lce in list)
                    {
                        if (lce.time == ce.time && lce.call == ce.call)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                    {
                        list.Add(ce);
                        _newdata = true;
                        return;
                    }
                }

                if (call == info.friendcallsign)
                {
                    foreach (CallListEntry lce in list)
                    {
                        // In received rows the counterpart is the sender, so matching uses time
                        // and call rather than reporter.
                        if (lce.time == ce.time && lce.call == ce.call)
                        {
                            lce.AddFriend(ce);
                            _newdata = true;
                            return;
                        }
                    }
                    foreach (CallListEntry lce in list)
                    {
                        if (lce.time == ce.time && lce.f_call == ce.call)
                            return;
                    }
                    ce.ToFriend();
                    list.Add(ce);
                    _newdata = true;
                }
            }
        }

        /// <summary>
        /// Orders both lists by their time text, which is chronological for the fixed
        /// year-month-day hour:minute layout that checktime reads.
        /// </summary>
        void sortLists()
        {
            lock (info.listlock)
            {
                rxlist.Sort();
                txlist.Sort();
            }
        }

        /// <summary>
        /// Counts only rows from the last maxtime hours. "my" figures use the own fields and "ur" figures
        /// use the f_ fields. Spots counts rows; CallsNum counts distinct counterparts. rxlist is
        /// sorted, so firsttime and lasttime become the oldest and newest counted rows.
        /// </summary>
        void CalcStatistics()
        {
            DateTime nowtime = DateTime.UtcNow;

            firsttime = "";
            myRXspots = urRXspots = myTXspots = urTXspots = 0;
            myRXcallsNum = myTXcallsNum = urRXcallsNum = urTXcallsNum = 0;

            myRXcalls.Clear();
            myTXcalls.Clear();
            urRXcalls.Clear();
            urTXcalls.Clear();
            foreach (CallListEntry lce in rxlist)
            {
                if (checktime(lce.time, nowtime, maxtime))
                {
                    if (firsttime == "")
                        firsttime = lce.time;

                    if (lce.reporter == info.mycall)
                    {
                        myRXspots++;
                        // Each call list and its CallsNum counter are cleared and grown together,
                        // so the counter always equals the list's Count.
                        if (!myRXcalls.Contains(lce.call))
                        {
                            myRXcalls.Add(lce.call);
                            myRXcallsNum++;
                        }
                    }
                    // An f_-only row counts toward "ur" but not "my", because its own fields are
                    // empty; a merged row counts toward both.
                    if (lce.f_reporter == info.friendcallsign)
                    {
                        urRXspots++;
                        if (!urRXcalls.Contains(lce.f_call))
                        {
                            urRXcalls.Add(lce.f_call);
                            urRXcallsNum++;
                        }
                    }
                    lasttime = lce.time;
                }
            }
            foreach (CallListEntry lce in txlist)
            {
                if (checktime(lce.time, nowtime, maxtime))
                {
                    if (lce.call == info.mycall)
                    {
                        myTXspots++;
                        if (!myTXcalls.Contains(lce.reporter))
                        {
                            myTXcalls.Add(lce.reporter);
                            myTXcallsNum++;
                        }
                    }
                    if (lce.f_call == info.friendcallsign)
                    {
                        urTXspots++;
                        if (!urTXcalls.Contains(lce.f_reporter))
                        {
                            urTXcalls.Add(lce.f_reporter);
                            urTXcallsNum++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads year, month, day, hour and minute from positions 0, 5, 8, 11 and 14, so shorter or
        /// malformed text throws. A row passes while its age is under maxhours and under one day:
        /// with maxhours 6, an age of 5 h 59 min passes and 6 h 0 min fails. A time less than a day
        /// ahead of now also passes.
        /// </summary>
        bool checktime(string time, DateTime nowtime, int maxhours)
        {
            int year = Convert.ToInt32(time.Substring(0, 4));
            int month = Convert.ToInt32(time.Substring(5, 2));
            int day = Convert.ToInt32(time.Substring(8, 2));

            int hour = Convert.ToInt32(time.Substring(11, 2));
            int minute = Convert.ToInt32(time.Substring(14, 2));

            DateTime dt = new DateTime(year, month, day, hour, minute, 0);
            TimeSpan ts = nowtime - dt;
            if (ts.Hours >= maxhours || ts.Days != 0)
                return false;
            return true;
        }
    }

    /// <summary>
    /// One spot row. The own fields hold the own call's data and the f_ fields hold the second
    /// call's; either set may be empty.
    /// </summary>
    public class CallListEntry : IComparable<CallListEntry>
    {
        public string time = "";
        public string call = "";
        public string qrg = "";
        public string dbm = "";
        public string qthloc = "";
        public string pwr_dbm = "";
        public string reporter = "";
        public string rprt_qthloc = "";
        public string dist = "";

        public string f_call = "";
        public string f_qrg = "";
        public string f_dbm = "";
        public string f_qthloc = "";
        public string f_pwr_dbm = "";
        public string f_reporter = "";
        public string f_rprt_qthloc = "";
        public string f_dist = "";

        /// <summary>
        /// Expects the quoted, semicolon-separated line built by pollWspr. It needs at least 11
        /// pieces after the split (the trailing semicolon adds an empty last piece), otherwise it
        /// throws. Pieces 4 and 7 are skipped.
        /// </summary>
        public CallListEntry(string s)
        {
            string[] sa = s.Split(';');

            time = sa[0].Trim('\"');
            call = sa[1].Trim('\"').ToUpper();
            qrg = sa[2].Trim('\"');
            dbm = sa[3].Trim('\"');
            qthloc = sa[5].Trim('\"');
            pwr_dbm = sa[6].Trim('\"');
            reporter = sa[8].Trim('\"').ToUpper();
            rprt_qthloc = sa[9].Trim('\"');
            dist = sa[10].Trim('\"');
        }
        public CallListEntry()
        { }

        /// <summary>
        /// The time is not copied, because a merge only happens between rows with equal times.
        /// </summary>
        public void AddFriend(CallListEntry le)
        {
            f_call = le.call;
            f_qrg = le.qrg;
            f_dbm = le.dbm;
            f_qthloc = le.qthloc;
            f_pwr_dbm = le.pwr_dbm;
            f_reporter = le.reporter;
            f_rprt_qthloc = le.rprt_qthloc;
            f_dist = le.dist;
        }

        /// <summary>
        /// Fixed-width line showing the senders; GetTextTX shows the reporters instead.
        /// </summary>
        public string GetText()
        {
            string text = time.PadRight(19) + "  " + call.PadRight(10) + dbm.PadLeft(5) + qrg.PadLeft(12) + dist.PadLeft(9) + "      "
                + f_call.PadRight(12) + f_dbm.PadLeft(5) + f_qrg.PadLeft(13) + f_dist.PadLeft(9);
            return text;
        }
        public string GetTextTX()
        {
            string text = time.PadRight(19) + "  " + reporter.PadRight(10) + dbm.PadLeft(5) + qrg.PadLeft(12) + dist.PadLeft(9) + "      "
                + f_reporter.PadRight(12) + f_dbm.PadLeft(5) + f_qrg.PadLeft(13) + f_dist.PadLeft(9);
            return text;
        }
        /// <summary>
        /// Header with the same column widths as GetText and GetTextTX, naming both calls from
        /// info.
        /// </summary>
        public string GetTitle()
        {
            string text = "Date Time".PadRight(19) + "  " + info.mycall.PadRight(10) + "dBm".PadLeft(5) + "QRG".PadLeft(12) + "Distance".PadLeft(9)
                + "      " + info.friendcallsign.PadRight(12) + "dBm".PadLeft(5) + "QRG".PadLeft(13) + "Distance".PadLeft(9);
            return text;
        }

        public string[] getRxArr()
        {
            string[] s = { time, call, dbm, qrg, dist, f_call, f_dbm, f_qrg, f_dist };
            return s;
        }

        /// <summary>
        /// Leaves time as the only own field with a value, so the row counts only toward the second
        /// call.
        /// </summary>
        public void ToFriend()
        {
            f_call = call;
            f_qrg = qrg;
            f_dbm = dbm;
            f_qthloc = qthloc;
            f_pwr_dbm = pwr_dbm;
            f_reporter = reporter;
            f_rprt_qthloc = rprt_qthloc;
            f_dist = dist;
            call = qrg = dbm = qthloc = pwr_dbm = reporter = rprt_qthloc = dist = "";
        }

        /// <summary>
        /// Compares time text only. List.Sort is not stable, so rows with equal times keep no set
        /// order.
        /// </summary>
        public int CompareTo(CallListEntry ce)
        {
            return time.CompareTo(ce.time);
        }
    }
}
