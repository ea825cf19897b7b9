/// <summary>A voice clip: id, length in seconds and the recorded bytes.</summary>
public class p_audio_chat {
    public int audio_id;
    public int duration;
    public byte[] content;

    /// <summary>Writes the layout the toc messages read: audio_id, duration, then content as a 16-bit count and its bytes.</summary>
    public void Save(System.IO.BinaryWriter bw) {
        byte[] bytes = content == null ? new byte[0] : content;
        if (bytes.Length > ushort.MaxValue) {
            throw new System.InvalidOperationException("audio_chat.content length out of range: " + bytes.Length);
        }
        bw.Write(audio_id);
        bw.Write(duration);
        bw.Write((ushort)bytes.Length);
        bw.Write(bytes);
    }
}
