#!/usr/bin/env python3
"""Stand-in for the XBee ZigBee module (API mode 2) on the serial line, and for the
remote nodes of its network. Not the module's firmware: it serves only the frames
ns_zdx32 sends, from what it receives.

    python3 xbee_module.py LINK LOCAL_NI [REMOTE_NI ...]

It makes a raw pseudo-terminal, links it at LINK and serves escaped API frames on it.
Node 0 is the local module, nodes 1.. the remote ones; each gets its addresses from
its index, some of whose bytes (13, 7E, 7D, 11) need escaping on the line."""
import os, sys, tty

DELIM, ESC, XON, XOFF = 0x7E, 0x7D, 0x11, 0x13


def addr64(i):
    return bytes([0x00, 0x13, 0xA2, 0x00, 0x40, 0x7E, 0x7D, 0x10 + i])


def addr16(i):
    return bytes([0x7D, 0x10 + i])


class Module:
    def __init__(self, fd, names):
        self.fd = fd
        # ノードごとのレジスタ：ATコマンド名 → 値
        self.regs = [{b'NI': n.encode(), b'AP': b'\x02'} for n in names]

    def read(self):
        """One byte from the line, the escape removed; None for an unescaped delimiter."""
        ch = os.read(self.fd, 1)[0]
        if ch == DELIM:
            return None
        if ch == ESC:
            ch = os.read(self.fd, 1)[0] ^ 0x20
        return ch

    def frames(self):
        """Yields the data of each frame whose checksum holds; other frames are dropped."""
        synced = False
        while True:
            while not synced and os.read(self.fd, 1)[0] != DELIM:
                pass
            synced = False
            try:
                n = self.read() << 8 | self.read()
                data = bytes(self.read() for _ in range(n))
                if (sum(data) + self.read()) % 256 == 0xFF:
                    yield data
            except TypeError:       # a delimiter inside the frame starts a new one
                synced = True

    def send(self, data):
        raw = bytes([len(data) >> 8, len(data) & 0xFF]) + data + bytes([0xFF - sum(data) & 0xFF])
        out = bytearray([DELIM])
        for b in raw:
            out += bytes([ESC, b ^ 0x20]) if b in (DELIM, ESC, XON, XOFF) else bytes([b])
        os.write(self.fd, out)

    def at(self, node, cmd, prm):
        """A register per node: a parameter stores it, none reads it back. (status, value)"""
        if prm:
            self.regs[node][cmd] = prm
            return 0, b''
        if cmd in self.regs[node]:
            return 0, self.regs[node][cmd]
        return 2, b''

    def node(self, a64):
        """The remote node with this 64-bit address, or None."""
        return next((i for i in range(1, len(self.regs)) if addr64(i) == a64), None)

    def serve(self, data):
        if data[0] == 0x08 and data[2:4] == b'ND':     # ノード検索：リモートノードごとに 0x88
            for i in range(1, len(self.regs)):
                self.send(bytes([0x88, data[1]]) + b'ND\x00' + addr16(i) + addr64(i) + self.regs[i][b'NI']
                          + bytes([0, 0xFF, 0xFE, 1 if i % 2 else 2, 0, 0xC1, 0x05, 0x10, 0x1E]))
        elif data[0] == 0x08:               # ローカルATコマンド → 0x88
            cmd = data[2:4]
            st, val = self.at(0, cmd, data[4:])
            self.send(bytes([0x88, data[1]]) + cmd + bytes([st]) + val)
        elif data[0] == 0x17:               # リモートATコマンド → 0x97（知らないアドレスには TxFailure）
            i, cmd = self.node(data[2:10]), data[13:15]
            st, val = self.at(i, cmd, data[15:]) if i else (4, b'')
            src = addr64(i) + addr16(i) if i else data[2:12]
            self.send(bytes([0x97, data[1]]) + src + cmd + bytes([st]) + val)
        elif data[0] == 0x10:               # 送信要求 → 0x8B、相手ノードは同じデータを 0x90 で返す
            i = self.node(data[2:10])
            self.send(bytes([0x8B, data[1]]) + (addr16(i) if i else b'\xFF\xFE') + bytes([0, 0 if i else 0x21, 0]))
            if i:
                self.send(b'\x90' + addr64(i) + addr16(i) + b'\x01' + data[14:])


def main():
    link, names = sys.argv[1], sys.argv[2:]
    master, slave = os.openpty()
    tty.setraw(master)
    tty.setraw(slave)
    os.makedirs(os.path.dirname(os.path.abspath(link)), exist_ok=True)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    module = Module(master, names)
    for data in module.frames():
        module.serve(data)


if __name__ == '__main__':
    main()
