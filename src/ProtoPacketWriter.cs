/*
 * Builds one protobuf Message per client packet and serializes it behind a two-byte length prefix.
 * The typed Write calls fill numbered slots in call order, tracked by separate int, long and
 * string counters, so a packet's argument order decides which p_int, p_ll or p_string field each
 * value reaches. Packets can also take the Message from GetProto and set its fields directly,
 * which bypasses the counters.
 */
using System;
using System.IO;
using ProtoBuf;
using message;

public class ProtoPacketWriter : IPacketWriter
{
    private Message iProto;
    
    /// <summary>
    /// Each counter is the next free slot of its kind and starts at 0 on a new writer.
    /// </summary>
    private int iIntCount;
    
    private int iLongCount;
    
    private int iStringCount;

    public ProtoPacketWriter()
    {
        this.iProto = new Message();
    }

    /// <summary>
    /// Only the number is kept; the command text has no field in the message.
    /// </summary>
    public void WriteOpcode(int op_code, string op_command)
    {
        this.iProto.cmd = op_code;
    }

    public void WriteUId(long uid)
    {
        this.iProto.uid = uid;
    }

    public void WriteSucc(int state)
    {
        this.iProto.succ = state;
    }

    public void WriteSession(string session)
    {
        this.iProto.session = session;
    }

    /// <summary>
    /// Value types with no message field throw NotSupportedException.
    /// </summary>
    public void SetLevel(int level)
    {
        throw new NotSupportedException();
    }

    public void WriteD(double value)
    {
        throw new NotSupportedException();
    }

    public void WriteS(short value)
    {
        throw new NotSupportedException();
    }

    public void WriteB(byte value)
    {
        throw new NotSupportedException();
    }

    public void WriteF(float value)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The first five ints go to p_int_1 through p_int_5. A sixth is widened and passed to WriteL,
    /// taking the next long slot, so with no earlier longs it lands in p_ll_1.
    /// </summary>
    public void WriteI(int value)
    {
        if (this.iIntCount < 5)
        {
            switch (this.iIntCount)
            {
                case 0:
                    this.iProto.p_int_1 = value;
                    break;
                case 1:
                    this.iProto.p_int_2 = value;
                    break;
                case 2:
                    this.iProto.p_int_3 = value;
                    break;
                case 3:
                    this.iProto.p_int_4 = value;
                    break;
                case 4:
                    this.iProto.p_int_5 = value;
                    break;
            }
            this.iIntCount++;
        }
        else
        {
            this.WriteL((long)value);
        }
    }

    /// <summary>
    /// There are four long slots; a fifth call raises the counter but stores nothing.
    /// </summary>
    public void WriteL(long value)
    {
        switch (this.iLongCount)
        {
            case 0:
                this.iProto.p_ll_1 = value;
                break;
            case 1:
                this.iProto.p_ll_2 = value;
                break;
            case 2:
                this.iProto.p_ll_3 = value;
                break;
            case 3:
                this.iProto.p_ll_4 = value;
                break;
        }
        this.iLongCount++;
    }

    /// <summary>
    /// There are four string slots; later strings raise the counter but are not stored.
    /// </summary>
    public void WriteT(string value)
    {
        switch (this.iStringCount)
        {
            case 0:
                this.iProto.p_string_1 = value;
                break;
            case 1:
                this.iProto.p_string_2 = value;
                break;
            case 2:
                this.iProto.p_string_3 = value;
                break;
            case 3:
                this.iProto.p_string_4 = value;
                break;
        }
        this.iStringCount++;
    }

    public void WritePackge(BaseClientPacket packet)
    {
        
    }

    public Message GetProto()
    {
        return this.iProto;
    }

    /// <summary>
    /// Writes the high byte and then the low byte of the serialized length, followed by the body. A
    /// 300-byte body gets 0x01 0x2C, the prefix that RecivePackge reads back, so the body must stay
    /// under 65536 bytes.
    /// </summary>
    public byte[] GetBuff()
    {
        MemoryStream tmp_ms = new MemoryStream();
        
        ProtoBuf.Serializer.Serialize<Message>(tmp_ms, this.iProto);
        
        MemoryStream dest_ms = new MemoryStream();
        
        dest_ms.WriteByte((byte)(tmp_ms.Length >> 8 & 0xFF));
        dest_ms.WriteByte((byte)(tmp_ms.Length & 0xFF));
        
        tmp_ms.WriteTo(dest_ms);
        
        tmp_ms.Close();
        
        return dest_ms.ToArray();
    }
}
