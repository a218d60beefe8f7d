#!/usr/bin/env python3
"""Stand-in for the USB WSPR modem (a device that cannot be had here).

    python3 stubs/modem.py [LINK]        (default /dev/ttyUSB0; making the link needs root)

Opens a pseudo-terminal in raw mode and links its terminal side at LINK, so that the program finds
it as a USB serial port. Reads the program's frames (bytes 78 122 231 69, a length byte, the payload,
the payload's CRC-32 low byte first), drops and reports a frame whose CRC is wrong, answers a C frame
with the line "#WSPRMODEM" and confirms every other frame with a line that repeats its payload. After
each second without a frame it says "#WSPRMODEM" again, once the last line is read, as the program
lets a modem go that has said nothing for five seconds.
Mono needs stubs/ptylines.so preloaded to open a pseudo-terminal as a serial port.
"""
import fcntl
import os
import pty
import select
import signal
import sys
import termios
import tty
import zlib

HEADER = bytes([78, 122, 231, 69])


def frames(buf):
    """Takes the whole frames off the front of buf; returns them and the rest."""
    found = []
    while True:
        i = buf.find(HEADER)
        if i < 0:
            return found, buf[-3:]
        buf = buf[i:]
        if len(buf) < 5 or len(buf) < 9 + buf[4]:
            return found, buf
        n = buf[4]
        found.append((buf[5:5 + n], int.from_bytes(buf[5 + n:9 + n], "little")))
        buf = buf[9 + n:]


def main():
    link = sys.argv[1] if len(sys.argv) > 1 else "/dev/ttyUSB0"
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.islink(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    print("modem stand-in on %s (%s)" % (link, os.ttyname(slave)), flush=True)
    buf = b""
    try:
        while True:
            if not select.select([master], [], [], 1)[0]:
                # Only once the last line is read, so that none pile up while no program listens.
                if not int.from_bytes(fcntl.ioctl(slave, termios.FIONREAD, bytes(4)), sys.byteorder):
                    os.write(master, b"#WSPRMODEM\n")
                continue
            found, buf = frames(buf + os.read(master, 1024))
            for payload, crc in found:
                text = payload.decode("ascii", "replace")
                if zlib.crc32(payload) != crc:
                    print("bad CRC, frame dropped: %s" % text, flush=True)
                    continue
                print("received: %s" % text, flush=True)
                os.write(master, b"#WSPRMODEM\n" if payload[:1] == b"C" else payload + b"\n")
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
