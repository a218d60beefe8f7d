#!/usr/bin/env python3
"""Stand-in for the wsprnet.org spot database (a server that cannot be reached here).

Serves GET /olddb?mode=html&band=B&limit=N&findcall=C&findreporter=C&sort=date as wsprnet's
olddb page, built from a plain spot file that is read again at every request.

    python3 stubs/wsprnet.py SPOTFILE PORT

Spot file: one spot a line, fields separated by blanks: minutes before the stand-in started, call,
MHz, SNR, drift, grid, dBm, W, reporter, reporter's grid, km, mi. Blank lines and lines starting
with # are skipped.
"""
import datetime
import http.server
import sys
import urllib.parse

BANDS = {"2200": (0.1357, 0.1378), "630": (0.472, 0.479), "160": (1.8, 2.0), "80": (3.5, 4.0),
         "60": (5.25, 5.45), "40": (7.0, 7.3), "30": (10.1, 10.15), "20": (14.0, 14.35),
         "17": (18.068, 18.168), "15": (21.0, 21.45), "12": (24.89, 24.99), "10": (28.0, 29.7),
         "6": (50.0, 54.0), "4": (70.0, 70.5), "2": (144.0, 148.0)}
RIGHT = (2, 3, 4, 6, 7, 10, 11)  # the numeric cells
START = datetime.datetime.now(datetime.timezone.utc).replace(second=0, microsecond=0)


def in_band(mhz, band):
    if band == "all":
        return True
    names = ["2200", "630"] if band == "2190" else [band]
    return any(BANDS[n][0] <= mhz <= BANDS[n][1] for n in names if n in BANDS)


def spots(path, band, call, reporter):
    found = []
    with open(path) as f:
        for line in f:
            fields = line.split()
            if len(fields) != 12 or fields[0].startswith("#"):
                continue
            if fields[1].upper() != call and fields[8].upper() != reporter:
                continue
            if not in_band(float(fields[2]), band):
                continue
            time = START - datetime.timedelta(minutes=int(fields[0]))
            found.append((time, [time.strftime("%Y-%m-%d %H:%M")] + fields[1:]))
    found.sort(key=lambda s: s[0], reverse=True)
    return [cells for time, cells in found]


def page(rows):
    html = ["<html><body><table>",
            "<tr><th>Date</th><th>Call</th><th>MHz</th><th>SNR</th><th>Drift</th><th>Grid</th>"
            "<th>dBm</th><th>W</th><th>by</th><th>loc</th><th>km</th><th>mi</th></tr>"]
    for n, cells in enumerate(rows):
        tds = "".join("<td align=%s>&nbsp;%s&nbsp;</td>" % ("right" if i in RIGHT else "left", c)
                      for i, c in enumerate(cells))
        html.append('<tr id="%s">%s</tr>' % ("oddrow" if n % 2 else "evenrow", tds))
    html.append("</table></body></html>")
    return "\n".join(html)


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlparse(self.path)
        if url.path != "/olddb":
            self.send_error(404)
            return
        q = {k: v[0] for k, v in urllib.parse.parse_qs(url.query).items()}
        rows = spots(sys.argv[1], q.get("band", "all"), q.get("findcall", "").upper(),
                     q.get("findreporter", "").upper())
        body = page(rows[:int(q.get("limit", "1000"))]).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2])), Handler)
    print("wsprnet stand-in on http://127.0.0.1:%s" % sys.argv[2], flush=True)
    server.serve_forever()
