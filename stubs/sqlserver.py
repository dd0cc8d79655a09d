"""Stand-in for SQL Server: answers SqlClient's TDS with SQLite."""
import glob, os, socketserver, sqlite3, struct, sys

COLLATION = bytes.fromhex('0904d00034')
UTF16 = 'utf-16-le'


def done(count):
    return struct.pack('<BHHQ', 0xFD, 0x10, 0, count)


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        stream = self.request.makefile('rb')
        while head := stream.read(8):
            kind, length = struct.unpack('>BxH4x', head)
            out = self.answer(kind, stream.read(length - 8))
            self.request.sendall(struct.pack('>BBH4x', 4, 1, len(out) + 8) + out)

    def answer(self, kind, body):
        if kind == 0x12:
            return bytes.fromhex('00000b00060100110001ff00000000000002')
        if kind == 0x10:
            at, size = struct.unpack_from('<HH', body, 68)
            self.db = sqlite3.connect(body[at:at + 2 * size].decode(UTF16) + '.db', isolation_level=None)
            return bytes.fromhex('e308000705') + COLLATION + bytes.fromhex('00ad0a0001740000040000000000') + done(0)
        pos = struct.unpack_from('<I', body)[0]
        if kind == 0x01:
            return self.run(body[pos:].decode(UTF16), {})
        pos += 6
        values = []
        while pos < len(body):
            name = body[pos + 3:pos + 1 + 2 * body[pos]].decode(UTF16)
            pos += 3 + 2 * body[pos]
            if body[pos - 1] == 0x26:
                size, pos = body[pos + 1], pos + 2
                values.append((name, int.from_bytes(body[pos:pos + size], 'little', signed=True)))
            else:
                size, pos = struct.unpack_from('<H', body, pos + 7)[0], pos + 9
                values.append((name, body[pos:pos + size].decode(UTF16)))
            pos += size
        return self.run(values[0][1], dict(values[2:]))

    def run(self, sql, params):
        cur = self.db.execute(sql.replace('dbo.', ''), params)
        if cur.description is None:
            return done(cur.rowcount)
        out = struct.pack('<BH', 0x81, len(cur.description))
        for column in cur.description:
            out += bytes.fromhex('000000000100e7401f') + COLLATION + bytes([len(column[0])]) + column[0].encode(UTF16)
        rows = cur.fetchall()
        for row in rows:
            out += b'\xd1'
            for value in row:
                data = str(value).encode(UTF16)
                out += struct.pack('<H', len(data)) + data
        return out + done(len(rows))


if __name__ == '__main__':
    for path in glob.glob(os.path.dirname(__file__) + '/../src/*.sql'):
        name = os.path.basename(path)[:-3] + 'db'
        if not os.path.exists(name):
            sqlite3.connect(name).executescript(open(path).read())
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 1433
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(('localhost', port), Handler)
    print('listening', port, flush=True)
    server.serve_forever()
