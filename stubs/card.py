#!/usr/bin/env python3
"""Stand-in for the relay card, which isn't here: it answers on a pseudo-terminal.

Usage: python3 stubs/card.py PATH   (for example /tmp/ttyCARD)
PATH is linked to the pty's device and printed; type it into the program's PORT box.
0x11 gets 0x99. A frame (0x55, count, divider, mode, count pattern bytes, checksum) is
printed in hex and gets 0x88 when all its bytes add up to 0 modulo 256, else 0x77.
"""
import os
import pty
import signal
import sys
import tty

path = sys.argv[1]
signal.signal(signal.SIGTERM, lambda *args: sys.exit())
master, slave = pty.openpty()
tty.setraw(master)
tty.setraw(slave)
if os.path.lexists(path):
    os.remove(path)
os.symlink(os.ttyname(slave), path)
print(path, flush=True)

frame = bytearray()
try:
    while True:
        for byte in os.read(master, 256):
            if not frame and byte == 0x11:
                os.write(master, b"\x99")
            elif frame or byte == 0x55:
                frame.append(byte)
                if len(frame) > 1 and len(frame) == frame[1] + 5:
                    print(" ".join("%02X" % b for b in frame), flush=True)
                    os.write(master, b"\x88" if sum(frame) % 256 == 0 else b"\x77")
                    frame.clear()
except KeyboardInterrupt:
    pass
finally:
    os.remove(path)
