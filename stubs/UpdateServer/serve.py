#!/usr/bin/env python3
"""Stand-in for the program's update server.

Lays out Engineer/Updating/ in a temporary folder with Update.xml (from beside this script), the
update zip it names (made here) and the update's image, and serves that folder over HTTP on
127.0.0.1. The program's Engineer.exe.config points Updating.ServerUpdatePath at it.
Usage: python3 serve.py [port]   (default 8765)
"""
import functools
import http.server
import os
import shutil
import struct
import sys
import tempfile
import zipfile
import zlib

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
root = tempfile.mkdtemp(prefix="engineer-update-server-")
folder = os.path.join(root, "Engineer", "Updating")
os.makedirs(folder)
shutil.copy(os.path.join(os.path.dirname(os.path.abspath(__file__)), "Update.xml"), folder)

with zipfile.ZipFile(os.path.join(folder, "update.zip"), "w") as z:
    z.writestr("UpdateNotes.txt", "Engineer 1.1\n")


def chunk(kind, data):
    return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))


# A 32x32 blue PNG for the update dialog.
rows = b"".join(b"\0" + b"\x20\x40\xc0" * 32 for _ in range(32))
with open(os.path.join(folder, "update.png"), "wb") as f:
    f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", 32, 32, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))

handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=root)
print("serving %s on http://127.0.0.1:%d/Engineer/Updating/" % (root, port), flush=True)
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
