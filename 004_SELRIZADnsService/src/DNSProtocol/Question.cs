/*
 * Reads and writes the question section of a DNS message. The byte constructor walks
 * length-prefixed labels up to a zero byte, joins them with dots, then reads a two-byte type after
 * that byte. Encode writes the same layout back and adds a fixed class of one. Encode and GetSize
 * both size the result as Name.Length + 6.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SELRIZA.DnsService.DNSProtocol
{
    public class Question
    {
        public int Offset { get; set; }
        public string Name { get; private set; }
        public RecordType Type { get; private set; }

        public Question(string name, RecordType type)
        {
            Name = name;
            Type = type;
        }

        public Question(byte[] data)
        {
            var nameParts = new List<string>();

            int j;
            for (j=0; j<data.Length; j++)
            {
                var length = data[j];

                // A zero length byte ends the name; j stays on it, so the type starts at j+1.
                if (length == 0)
                {
                    break;
                }
                else
                {
                    nameParts.Add(GetNamePart(data, j+1, length));
                    // Skips past this label's bytes; the loop's j++ then lands on the next length
                    // byte.
                    j = j + length;
                }
            }

            // Big-endian type; bytes 0x00 0x1C give 28, AAAA. Too few bytes gives 0.
            int typeInt = j + 2 < data.Length ? data[j+1] * 256 + data[j+2] : 0;

            Name = string.Join(".", nameParts);
            // Only A and AAAA are kept; other codes leave Type at NOT_SUPPORTED, the enum's zero
            // value.
            if (typeInt == (int)RecordType.A)
            {
                Type = RecordType.A;
            }
            else if(typeInt == (int)RecordType.AAAA)
            {
                Type = RecordType.AAAA;
            }
        }

        private string GetNamePart(byte[] data, int offset, int length)
        {
            var part = data.Skip(offset).Take(length);
            return Encoding.ASCII.GetString(part.ToArray());
        }

        public byte[] Encode()
        {
            var bytes = new byte[Name.Length + 6];
            int j = 0;
            foreach (var part in Name.Split('.'))
            {
                bytes[j] = (byte)part.Length;
                j++;
                for (int k=0; k < part.Length; k++)
                {
                    bytes[j] = (byte)part[k];
                    j++;
                }
            }

            // Name terminator, then the type as two bytes (the high byte is zero), then class
            // 0x0001.
            var typeAndBytes = new byte[] { 0x00, 0x00, (byte)this.Type, 0x00, 0x01 };

            foreach(var b in typeAndBytes)
            {
                bytes[j] = b;
                j++;
            };

            return bytes;
        }

        public int GetSize()
        {
            return this.Name.Length + 6;
        }
    }
}
