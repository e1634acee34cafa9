/*
 * Builds the visitor-login packet. The constructor stores the device identifiers and service
 * flags, and WriteImpl writes them after the opcode as text and integer fields in a fixed order.
 */
using UnityEngine;
using System;

public class CH_VISITORLOGIN: BaseClientPacket
{

    public const Int32 opCode     = 1061;
    public const string opCommand = "visitorLogin";

    public String imei;
    public String model;
    public Int32 thirdPartService;
    public Int32 adsService;

    public CH_VISITORLOGIN(String imei, String model ,Int32 tp_service, Int32 ads_service)
    {
        this.imei = imei;

        // Caps model at 49 characters, so a 60-character string keeps only its first 49. Null or
        // shorter values pass through unchanged.
        if (model != null && model.Length > 50 - 1)
        {
            model = model.Substring(0, 50 - 1);
        }

        this.model = model;

        this.thirdPartService = tp_service;

        this.adsService = ads_service;

    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteT(imei);
        this.iPacketWriter.WriteT(imei);
        this.iPacketWriter.WriteT(model);
        this.iPacketWriter.WriteI(adsService);
        this.iPacketWriter.WriteI(thirdPartService);
    }
}
