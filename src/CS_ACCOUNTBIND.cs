/*
 * Builds the account-binding packet. After the player's uid and session it sends the current
 * account's name and password, the credentials of the account to bind, and the bind platform.
 */
using System;

public class CS_ACCOUNTBIND : BaseClientPacket
{
    public const Int32 opCode     = 1062;
    public const String opCommand = "bindAccount";

    public String name;
    public String password;
    public String bindName;
    public String bindPassword;
    public Int32 platform;

    public CS_ACCOUNTBIND(String aName, String aPassword, String aBindName, String aBindPassword, Int32 aBindPlatform)
    {
        this.name = aName;
        this.password = aPassword;
        this.bindName = aBindName;
        this.bindPassword = aBindPassword;
        this.platform = aBindPlatform;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);

        this.iPacketWriter.WriteT(this.name);
        this.iPacketWriter.WriteT(this.password);
        this.iPacketWriter.WriteT(this.bindName);
        this.iPacketWriter.WriteT(this.bindPassword);
        // A constant 0 sits between bindPassword and platform, which makes platform the sixth
        // field after the session.
        this.iPacketWriter.WriteI(0);
        this.iPacketWriter.WriteI(this.platform);
    }
}
