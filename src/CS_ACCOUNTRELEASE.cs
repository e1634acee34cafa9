/*
 * Builds the account-release packet. It writes the controller's player uid and general session,
 * then the name and password passed to the constructor, name first.
 */
using System;

public class CS_ACCOUNTRELEASE : BaseClientPacket
{
    public const Int32 opCode     = 1063;
    public const String opCommand = "releaseAccount";

    public String name;
    public String password;

    public CS_ACCOUNTRELEASE(String aReleaseName, String aReleasePassword)
    {
        this.name = aReleaseName;
        this.password = aReleasePassword;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);

        // The strings are written as given, with no length limit applied here.
        this.iPacketWriter.WriteT(this.name);
        this.iPacketWriter.WriteT(this.password);
    }
}
