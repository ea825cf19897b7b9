/*
 * Checks the binary layout of the corps apply list messages. The toc message loads from a
 * BinaryReader and the tos message saves to a BinaryWriter, both little-endian. Str writes a
 * string as a UInt16 byte count followed by its UTF-8 bytes.
 */
using System.IO;
using System.Text;
using Xunit;

public class MessageTests
{
    static void Str(BinaryWriter w, string s)
    {
        var b = Encoding.UTF8.GetBytes(s);
        w.Write((ushort)b.Length);
        w.Write(b);
    }

    [Fact]
    public void TocLoadsANestedListThenTheSid()
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // Three ints come before the list, and none of them is asserted; then comes a UInt16 count
        // of 2 entries.
        w.Write(2); w.Write(10); w.Write(2);
        w.Write((ushort)2);
        foreach (var name in new[] { "Ann", "Борис" })
        {
            // Each entry is a long id (7000000000 plus the name's length, so the five-letter name
            // gives 7000000005), the name, and six ints, one of which must load as level 12.
            w.Write(7000000000L + name.Length); Str(w, name);
            w.Write(3); w.Write(12); w.Write(1); w.Write(99); w.Write(5); w.Write(0);
        }
        // The sid follows the list as a uint, and Position equal to Length at the end shows that
        // Load read every byte.
        w.Write(77u);
        ms.Position = 0;
        var msg = new toc_corps_apply_list();
        msg.Load(new BinaryReader(ms));
        Assert.Equal(2, msg.list.Length);
        Assert.Equal("Борис", msg.list[1].name);
        Assert.Equal(7000000005L, msg.list[1].id);
        Assert.Equal(12, msg.list[0].level);
        Assert.Equal(77u, msg.sid);
        Assert.Equal(ms.Length, ms.Position);
    }

    [Fact]
    public void TosSavesFieldsThenTheSid()
    {
        var ms = new MemoryStream();
        new tos_corps_apply_list { page = 3, sid = 9 }.Save(new BinaryWriter(ms));
        // Saving must write page 3 and then sid 9, as two little-endian 4-byte values.
        Assert.Equal(new byte[] { 3, 0, 0, 0, 9, 0, 0, 0 }, ms.ToArray());
    }
}
