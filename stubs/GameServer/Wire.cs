// Stand-in for the game server: the client's packet forms as NetLayer and CNetPacker write them.
// TCP frame: u16 big-endian length, then the body; each body after the JSON handshake is masked by
// the per-direction packet counter and starts with the Adler-32 of the rest. UDP request: u32 sid,
// then masked by (sid ^ size): Adler-32 of what follows, u32 rhd, u32 rid, payload. UDP reply: one
// sub-packet a datagram, u16 (4 + body length), u32 mask id, masked body.
using System;
using System.IO;

namespace GameServer
{
    public static class Wire
    {
        public const int MaxUdpDatagram = 1022;

        public static void Mask(byte[] buf, uint id, int offset, int size)
        {
            uint key = id * 2882356121u ^ 305419896u;
            for (int j = 0; j < size; j++)
            {
                buf[j + offset] = (byte)(buf[j + offset] ^ (key >> ((j & 3) * 8)));
            }
        }

        public static uint Adler32(byte[] buf, int offset, int end)
        {
            uint s1 = 1, s2 = 0;
            for (int i = offset; i < end; i++)
            {
                s1 = (s1 + buf[i]) % 65521;
                s2 = (s2 + s1) % 65521;
            }
            return (s2 << 16) + s1;
        }

        /// <summary>Reads one frame; null when the peer has closed.</summary>
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] head = ReadExactly(stream, 2);
            if (head == null) return null;
            return ReadExactly(stream, (head[0] << 8) | head[1]);
        }

        static byte[] ReadExactly(Stream stream, int n)
        {
            var buf = new byte[n];
            int off = 0;
            while (off < n)
            {
                int got = stream.Read(buf, off, n - off);
                if (got <= 0) return null;
                off += got;
            }
            return buf;
        }

        public static byte[] Frame(byte[] body)
        {
            if (body.Length > ushort.MaxValue) throw new InvalidOperationException("packet too long: " + body.Length);
            var buf = new byte[body.Length + 2];
            buf[0] = (byte)(body.Length >> 8);
            buf[1] = (byte)body.Length;
            body.CopyTo(buf, 2);
            return buf;
        }

        /// <summary>[Adler-32][payload], masked with id: a TCP body or a UDP sub-packet body.</summary>
        public static byte[] Seal(byte[] payload, uint id)
        {
            var buf = new byte[payload.Length + 4];
            payload.CopyTo(buf, 4);
            BitConverter.GetBytes(Adler32(buf, 4, buf.Length)).CopyTo(buf, 0);
            Mask(buf, id, 0, buf.Length);
            return buf;
        }

        /// <summary>Unmasks a TCP body in place; the payload after the checksum, or null if it fails.</summary>
        public static byte[] Open(byte[] body, uint id)
        {
            Mask(body, id, 0, body.Length);
            if (body.Length < 4 || BitConverter.ToUInt32(body, 0) != Adler32(body, 4, body.Length)) return null;
            var payload = new byte[body.Length - 4];
            Array.Copy(body, 4, payload, 0, payload.Length);
            return payload;
        }

        /// <summary>Unmasks a UDP request; the payload after sid, crc, rhd and rid, or null if it fails.</summary>
        public static byte[] OpenUdp(byte[] datagram, out uint rhd, out uint rid)
        {
            rhd = rid = 0;
            int size = datagram.Length;
            if (size < 20) return null;
            uint sid = BitConverter.ToUInt32(datagram, 0);
            Mask(datagram, sid ^ (uint)size, 4, size - 4);
            if (BitConverter.ToUInt32(datagram, 4) != Adler32(datagram, 8, size)) return null;
            rhd = BitConverter.ToUInt32(datagram, 8);
            rid = BitConverter.ToUInt32(datagram, 12);
            var payload = new byte[size - 16];
            Array.Copy(datagram, 16, payload, 0, payload.Length);
            return payload;
        }

        public static byte[] UdpPacket(byte[] payload, uint id)
        {
            byte[] body = Seal(payload, id);
            var buf = new byte[body.Length + 6];
            int part = body.Length + 4;
            buf[0] = (byte)part;
            buf[1] = (byte)(part >> 8);
            BitConverter.GetBytes(id).CopyTo(buf, 2);
            body.CopyTo(buf, 6);
            return buf;
        }
    }
}
