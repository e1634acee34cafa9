/*
 * Writes a packet as text: each value is converted by string concatenation and joined with the
 * separator for the writer's level, and GetBuff returns the text as UTF-8 with a trailing NUL.
 * WriteOpcode keeps the command name rather than the number. A nested packet is written by a child
 * writer one level deeper and inserted as a single field.
 */
using System.Text;

public class StringPacketWriter : IPacketWriter
{

    /// <summary>
    /// Separator for each nesting level: ';' at level 0 and '|' at level 1.
    /// </summary>
    public static readonly char[] iHolder = new char[] {';', '|'};
    private string iOutBuf;
    private int iLevel;

    public StringPacketWriter()
    {
        this.iLevel = 0;
        this.iOutBuf = string.Empty;
    }

    public StringPacketWriter(int level)
    {
        this.iLevel = level;
        this.iOutBuf = string.Empty;
    }
    
    /// <summary>
    /// A separator goes before every value except while the buffer is still empty, so uid 7 and
    /// session abc after loadUser give loadUser;7;abc.
    /// </summary>
    private void WriteData(object value)
    {
        if (!string.IsNullOrEmpty(this.iOutBuf))
            this.iOutBuf += iHolder[this.iLevel];
        this.iOutBuf += value;
    }

    public void WriteOpcode(int op_code, string op_command)
    {
        this.WriteT(op_command);
    }
    
    public void WriteUId(long uid)
    {
        this.WriteData(uid);
    }

    public void WriteSucc(int state)
    {
        this.WriteData(state);
    }
    
    public void WriteSession(string session)
    {
        this.WriteData(session);
    }

    public void WriteD(double value)
    {
        this.WriteData(value);
    }

    public void WriteS(short value)
    {
        this.WriteData(value);
    }

    public void WriteB(byte value)
    {
        this.WriteData(value);
    }

    public void WriteF(float value)
    {
        this.WriteData(value);
    }

    public void WriteI(int value)
    {
        this.WriteData(value);
    }

    public void WriteL(long value)
    {
        this.WriteData(value);
    }

    public void WriteT(string value)
    {
        this.WriteData(value);
    }

    /// <summary>
    /// The child's text, with its trailing NUL, becomes one field of this writer, and its inner
    /// fields are split by the deeper separator.
    /// </summary>
    public void WritePackge(BaseClientPacket packet)
    {
        StringPacketWriter sp = new StringPacketWriter(this.iLevel + 1);
        byte[] buff = packet.GetBuff(sp);
        string sub = Encoding.UTF8.GetString(buff);
        this.WriteT(sub);
    }

    public byte[] GetBuff()
    {
        return Encoding.UTF8.GetBytes(this.iOutBuf + '\0');
    }

    public void SetLevel(int level)
    {
        this.iLevel = level;
    }
}
