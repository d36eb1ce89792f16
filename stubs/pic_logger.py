#!/usr/bin/env python3
"""Stand-in for the temperature and humidity data logger (a PIC board on a USB serial port).

It makes a pseudo-terminal pair, links the slave side at a /dev/ttyUSB* path so that the
program's port list shows it, and answers the program's commands on it:
  READ\\n      each reading as one 16-byte record (BCD yy MM dd HH mm ss, five ID bytes,
              big-endian temperature x 100 + 4000, big-endian humidity x 100, a zero byte)
  CLEAR\\n     erases its memory
  SETRTCC + 7 BCD bytes (year, day, month, hour, weekday, second, minute) + \\n   sets its clock
Its memory is the readings file, one reading a line: yyyy-MM-dd HH:mm:ss;ID;temperature;humidity
Mono's SerialPort needs stubs/ptyshim.so preloaded to open the pseudo-terminal.

Usage: pic_logger.py READINGS [PORT]    (PORT defaults to /dev/ttyUSB0)
"""
import datetime
import os
import signal
import sys
import tty


def bcd(value):
    return ((value // 10) << 4) | (value % 10)


def from_bcd(value):
    return (value >> 4) * 10 + (value & 0x0F)


def record(line):
    time, ident, temp, hum = line.split(";")
    t = datetime.datetime.strptime(time, "%Y-%m-%d %H:%M:%S")
    stamp = bytes(bcd(v) for v in (t.year % 100, t.month, t.day, t.hour, t.minute, t.second))
    temp = round(float(temp) * 100) + 4000
    hum = round(float(hum) * 100)
    return stamp + bytes.fromhex(ident) + temp.to_bytes(2, "big") + hum.to_bytes(2, "big") + b"\0"


class Logger:
    def __init__(self, readings, port):
        self.readings = readings
        self.port = port
        self.clock_offset = datetime.timedelta(0)

    def send(self, data):
        while data:
            data = data[os.write(self.port, data):]

    def command(self, line):
        if line == b"READ":
            with open(self.readings) as f:
                lines = [l.strip() for l in f if l.strip()]
            self.send(b"".join(record(l) for l in lines))
            return "READ: sent %d readings" % len(lines)
        if line == b"CLEAR":
            open(self.readings, "w").close()
            return "CLEAR: memory erased"
        if line.startswith(b"SETRTCC") and len(line) == 14:
            year, day, month, hour, weekday, second, minute = (from_bcd(b) for b in line[7:])
            clock = datetime.datetime(2000 + year, month, day, hour, minute, second)
            self.clock_offset = clock - datetime.datetime.now()
            return "SETRTCC: clock set to %s, weekday %d" % (clock, weekday)
        return "unknown command: %r" % line


def main():
    if len(sys.argv) < 2:
        sys.exit(__doc__)
    link = sys.argv[2] if len(sys.argv) > 2 else "/dev/ttyUSB0"
    master, slave = os.openpty()
    tty.setraw(slave)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        print(link, flush=True)
        logger = Logger(sys.argv[1], master)
        received = b""
        while True:
            received += os.read(master, 1024)
            # BCD bytes are never 0x0A, so the SETRTCC frame ends at its own '\n' like a command.
            while b"\n" in received:
                line, received = received.split(b"\n", 1)
                print(logger.command(line), flush=True)
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
