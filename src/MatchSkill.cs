/*
 * Evaluates one card skill against the live match state. A table of 27 integers, parsed from a
 * '|'-separated string, decides which players, card lists and card attributes qualify, with each
 * source field next to its target field. The public checks first test the sequence field SK_SQEN.
 * ValidSkill then decides whether the board holds cards that meet the source and target
 * requirements, and GetTarget collects targets as card match ids or as 10000 plus a player index.
 * ValidPlayer and ValidAttrib are the per-player and per-number tests that both scans share.
 */
using System.Collections.Generic;

public class MatchSkill
{
    /// <summary>
    /// Indexes into bitData, in the same order the constructor parses the string. From SK_SRC_SET
    /// on, each source field is followed directly by its target field, so ValidSkill reads the
    /// target variant as source index + i with i = 1. Inserting a member here breaks that pairing
    /// and shifts every later field of the input string.
    /// </summary>
    public enum BIT_DATA_SET
    {
        SK_TYPE = 0,
        SK_SQEN = 1,
        SK_TGT_STATE = 2,
        SK_SRC_SET = 3,
        SK_TGT_SET = 4,
        SK_SRC_PLAYER = 5,
        SK_TGT_PLAYER = 6,
        SK_SRC_BTYPE,
        SK_TGT_BTYPE,
        SK_SRC_BTYPE2,
        SK_TGT_BTYPE2,
        SK_SRC_CTYPE,
        SK_TGT_CTYPE,
        SK_SRC_CTYPE2,
        SK_TGT_CTYPE2,
        SK_SRC_SIDE,
        SK_TGT_SIDE,
        SK_SRC_PRICE,
        SK_TGT_PRICE,
        SK_SRC_ATT1,
        SK_TGT_ATT1,
        SK_SRC_ATT2,
        SK_TGT_ATT2,
        SK_SRC_ONESEL,
        SK_TGT_ONESEL,
        SK_SRC_POS,
        SK_TGT_POS,
        SK_BIT_COUNT
    };
    /// <summary>
    /// Only the token exclusion looks at this flag. ValidSkill applies the exclusion only for
    /// SKT_SKILL, while GetTarget applies it for every value except SKT_ATT.
    /// </summary>
    public enum CAST_ATT_TYPE
    {
        SKT_SKILL = 0,
        SKT_CAST_PERMANENT,
        SKT_ATT
    };
    public int id;
    public int val1;
    public int val2;
    public int val3;
    /// <summary>
    /// Holds SK_BIT_COUNT (27) entries once the constructor finishes, whatever the input.
    /// </summary>
    public int[] bitData;
    /// <summary>
    /// Expects at least 27 '|'-separated integers, and any extra fields are ignored. An empty
    /// string, too few fields or any field that fails int.TryParse falls back to InitSkill
    /// defaults; for example "1|2" gives the defaults.
    /// </summary>
    public MatchSkill(int id, int val1, int val2, int val3, string bit)
    {
        this.id = id;
        this.val1 = val1;
        this.val2 = val2;
        this.val3 = val3;
        bitData = new int[(int)BIT_DATA_SET.SK_BIT_COUNT];
        if (string.IsNullOrEmpty(bit))
        {
            InitSkill();
            return;
        }
        string[] datas = bit.Split('|');
        if (datas.Length < (int)BIT_DATA_SET.SK_BIT_COUNT)
        {
            InitSkill();
            return;
        }
        bool ret;
        int bit_val;
        for (int i = 0; i < (int)BIT_DATA_SET.SK_BIT_COUNT; i++)
        {
            ret = int.TryParse(datas[i], out bit_val);
            if (ret)
            {
                bitData[i] = bit_val;
            }
            else
            {
                InitSkill();
                return;
            }
        }
    }
    /// <summary>
    /// Price and attribute fields set to 0 make ValidAttrib take state 0, which always passes.
    /// SK_SRC_ONESEL and SK_TGT_ONESEL are not reset here, so they keep 0 or whatever was parsed
    /// before the failing field.
    /// </summary>
    private void InitSkill()
    {
        bitData[(int)BIT_DATA_SET.SK_TYPE] = 0;
        bitData[(int)BIT_DATA_SET.SK_SQEN] = 0;
        bitData[(int)BIT_DATA_SET.SK_TGT_STATE] = 0;
        bitData[(int)BIT_DATA_SET.SK_SRC_SET] = 0;
        bitData[(int)BIT_DATA_SET.SK_SRC_PLAYER] = 15;
        bitData[(int)BIT_DATA_SET.SK_SRC_BTYPE] = 15;
        bitData[(int)BIT_DATA_SET.SK_SRC_BTYPE2] = 15;
        bitData[(int)BIT_DATA_SET.SK_SRC_CTYPE] = 65535;
        bitData[(int)BIT_DATA_SET.SK_SRC_CTYPE2] = 255;
        bitData[(int)BIT_DATA_SET.SK_SRC_SIDE] = 15;
        bitData[(int)BIT_DATA_SET.SK_SRC_PRICE] = 0;
        bitData[(int)BIT_DATA_SET.SK_SRC_ATT1] = 0;
        bitData[(int)BIT_DATA_SET.SK_SRC_ATT2] = 0;

        bitData[(int)BIT_DATA_SET.SK_TGT_SET] = 1;
        bitData[(int)BIT_DATA_SET.SK_TGT_PLAYER] = 15;
        bitData[(int)BIT_DATA_SET.SK_TGT_BTYPE] = 15;
        bitData[(int)BIT_DATA_SET.SK_TGT_BTYPE2] = 15;
        bitData[(int)BIT_DATA_SET.SK_TGT_CTYPE] = 65535;
        bitData[(int)BIT_DATA_SET.SK_TGT_CTYPE2] = 255;
        bitData[(int)BIT_DATA_SET.SK_TGT_SIDE] = 15;
        bitData[(int)BIT_DATA_SET.SK_TGT_PRICE] = 0;
        bitData[(int)BIT_DATA_SET.SK_TGT_ATT1] = 0;
        bitData[(int)BIT_DATA_SET.SK_TGT_ATT2] = 0;
        bitData[(int)BIT_DATA_SET.SK_SRC_POS] = 316;
        bitData[(int)BIT_DATA_SET.SK_TGT_POS] = 316;
    }

    /// <summary>
    /// Maps SK_SQEN to a code. SK_SQEN 8 or 9 gives 1, and both SK_SQEN and SK_TYPE equal to 0
    /// gives 0. For example, SK_SQEN 0 with SK_TYPE 2 gives -1.
    /// </summary>
    public int GetSkillSque()
    {
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 8 || bitData[(int)BIT_DATA_SET.SK_SQEN] == 9)
            return 1;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 0
            && bitData[(int)BIT_DATA_SET.SK_TYPE] == 0)
            return 0;
        return -1;
    }
    /// <summary>
    /// The mask bits are alternatives: 1 accepts the same player, 2 a player in the same alliance,
    /// 4 a player in another alliance. For example, bit = 6 accepts every player, since the
    /// alliance is either equal or not.
    /// </summary>
    private bool ValidPlayer(MatchPlayer me, MatchPlayer player, int bit)
    {
        if ((bit & 1) != 0 && me.matchId == player.matchId)
            return true;
        if ((bit & 2) != 0 && me.playerAllay == player.playerAllay)
            return true;
        if ((bit & 4) != 0 && me.playerAllay != player.playerAllay)
            return true;
        return false;
    }
    /// <summary>
    /// a_set packs a mode in its high 16 bits and a comparison value in its low 16 bits. For
    /// example, (2 &lt;&lt; 16) | 5 = 131077 gives mode 2 and value 5, which passes only when att
    /// &lt; 5. A mode above 6 always fails.
    /// </summary>
    private bool ValidAttrib(int att, int attMax, int a_set)
    {
        int state = (a_set >> 16) & 65535;
        int val = (a_set) & 65535;
        switch (state)
        {
            case 0:
                return true;
            // In mode 1, value 65535 switches the test to att below attMax, and 65534 switches it
            // to att equal to attMax. Any other value must equal att exactly.
            case 1:
                if (val == att)
                    return true;
                else if (val == 65535)
                {
                    if (att < attMax)
                        return true;
                }
                else if (val == 65534)
                {
                    if (att == attMax)
                        return true;
                }
                break;
            case 2:
                if (val > att)
                    return true;
                break;
            case 3:
                if (val < att)
                    return true;
                break;
            // Modes 4 to 6 ignore the packed value and compare att only with attMax.
            case 4:
                if (att == attMax)
                    return true;
                break;
            case 5:
                if (att > attMax)
                    return true;
                break;
            case 6:
                if (att < attMax)
                    return true;
                break;
        }
        return false;
    }
    /// <summary>
    /// Returns true only when both the source requirement (i = 0) and the target requirement (i =
    /// 1) are satisfied. A requirement is satisfied when its SET field is 0, or when a qualifying
    /// card or player is found on the board.
    /// </summary>
    private bool ValidSkill(BaseMatchEngine engine, int p_id, int src_card, CAST_ATT_TYPE cast_att_flag)
    {
        int[] onesel = new int[2];
        for (int i = 0; i < 2; ++i)
        {
            // onesel[i] starts as the SET field. 0 means nothing is required, 1 means any card
            // passing the filters, and 2 means a card whose base id equals the ONESEL field.
            // Setting it to 0 marks the requirement as met and stops the scan.
            onesel[i] = bitData[(int)BIT_DATA_SET.SK_SRC_SET + i];
            // SK_TGT_STATE 0 or 4 drops the target requirement entirely, so only the source side
            // is checked.
            if (bitData[(int)BIT_DATA_SET.SK_TGT_STATE] == 0 ||
                bitData[(int)BIT_DATA_SET.SK_TGT_STATE] == 4)
            {
                if (i == 1)
                {
                    onesel[i] = 0;
                    continue;
                }
            }
            for (int pp = 0; pp < engine.iPlayerCount; ++pp)
            {
                if (onesel[i] == 0)
                    break;
                if (ValidPlayer(engine.iPlayers[p_id], engine.iPlayers[pp], bitData[(int)BIT_DATA_SET.SK_SRC_PLAYER + i]))
                {
                    // Bit 8 of the POS field makes the player itself part of the check. Before any
                    // cards are scanned, the player's tokens are tested for id 39 on an allied
                    // side or id 30 on an opposing side.
                    if ((((int)bitData[(int)BIT_DATA_SET.SK_SRC_POS + i]) & (1 << 8)) != 0)
                    {
                        bool isCharacter = false;
                        for (int t = 0; t < engine.iPlayers[pp].tokens.Count; t++)
                        {
                            if (cast_att_flag == CAST_ATT_TYPE.SKT_SKILL)
                            {
                                if (engine.iPlayers[pp].tokens[t].token.id == 39 && engine.iPlayers[p_id].playerAllay == engine.iPlayers[pp].playerAllay)
                                {
                                    isCharacter = true;
                                    break;
                                }
                                if (engine.iPlayers[pp].tokens[t].token.id == 30 && engine.iPlayers[p_id].playerAllay != engine.iPlayers[pp].playerAllay)
                                {
                                    isCharacter = true;
                                    break;
                                }
                            }
                        }
                        if (!isCharacter)
                        {
                            onesel[i] = 0;
                            break;
                        }
                    }
                    // Bits 0 to 7 of the POS field choose which of the player's playerCards lists
                    // are scanned. For example, a mask with bits 1 and 3 set scans playerCards[1]
                    // and playerCards[3].
                    for (int j = 0; j <= 7; j++)
                    {
                        if (onesel[i] == 0)
                            break;
                        if ((((int)bitData[(int)BIT_DATA_SET.SK_SRC_POS + i]) & (1 << j)) != 0)
                        {
                            for (int c = 0; c < engine.iPlayers[pp].playerCards[j].Count; c++)
                            {
                                MatchCard card = engine.iPlayers[pp].playerCards[j][c];
                                if (onesel[i] == 1)
                                {
                                    // The shift binds tighter than &, so this tests (1 <<
                                    // baseType) against the mask. For example, baseType 2 needs
                                    // bit value 4 set in the mask. Child types of 200 or more skip
                                    // their mask tests below.
                                    if ((1 << card.cBase.baseType & bitData[(int)BIT_DATA_SET.SK_SRC_BTYPE + i]) == 0)
                                        continue;
                                    if ((1 << card.cBase.baseType1 & bitData[(int)BIT_DATA_SET.SK_SRC_BTYPE2 + i]) == 0)
                                        continue;
                                    if (card.cBase.childType < 200 && (1 << card.cBase.childType & bitData[(int)BIT_DATA_SET.SK_SRC_CTYPE + i]) == 0)
                                        continue;
                                    if (card.cBase.childType1 < 200 && (1 << card.cBase.childType1 & bitData[(int)BIT_DATA_SET.SK_SRC_CTYPE2 + i]) == 0)
                                        continue;
                                    if ((1 << card.cBase.side & bitData[(int)BIT_DATA_SET.SK_SRC_SIDE + i]) == 0)
                                        continue;
                                    // Cost is checked against the base price, attack against the
                                    // value of the first base skill, and hp against maxHp, each
                                    // under the packed mode of its field.
                                    if (!ValidAttrib(card.cost, card.cBase.price, bitData[(int)BIT_DATA_SET.SK_SRC_PRICE + i]))
                                        continue;
                                    if (!ValidAttrib(card.attack, card.cBase.skills[0].val1, bitData[(int)BIT_DATA_SET.SK_SRC_ATT1 + i]))
                                        continue;
                                    if (!ValidAttrib(card.hp, card.maxHp, bitData[(int)BIT_DATA_SET.SK_SRC_ATT2 + i]))
                                        continue;
                                    // A card that passes every filter still does not count if it
                                    // carries token 39 while on the caster's alliance, or token 30
                                    // while on another alliance. These tokens only count when
                                    // cast_att_flag is SKT_SKILL.
                                    bool isCharacter = false;
                                    for (int t = 0; t < card.tokens.Count; t++)
                                    {
                                        if (cast_att_flag == CAST_ATT_TYPE.SKT_SKILL)
                                        {
                                            if (card.tokens[t].token.id == 39 && engine.iPlayers[p_id].playerAllay == engine.iPlayers[pp].playerAllay)
                                            {
                                                isCharacter = true;
                                                break;
                                            }
                                            if (card.tokens[t].token.id == 30 && engine.iPlayers[p_id].playerAllay != engine.iPlayers[pp].playerAllay)
                                            {
                                                isCharacter = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (isCharacter) continue;
                                    onesel[i] = 0;
                                    break;
                                }
                                else if (onesel[i] == 2 && card.cBase.id == bitData[(int)BIT_DATA_SET.SK_SRC_ONESEL + i])
                                {
                                    onesel[i] = 0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        // A SET value other than 0, 1 or 2 is never cleared by the scan, so it always makes this
        // return false.
        return (onesel[0] == 0 && onesel[1] == 0);
    }

    /// <summary>
    /// Returns targets only for entry skills, meaning SK_SQEN 8 or 9, the same values for which
    /// GetSkillSque returns 1. Targets are collected only when SK_TGT_STATE is 1; in every other
    /// case the array is empty.
    /// </summary>
    public int[] FindEnterTarget(BaseMatchEngine engine, int p_id, int src_card)
    {
        List<int> slot = new List<int>();
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] < 8 ||
                bitData[(int)BIT_DATA_SET.SK_SQEN] > 9)
            return slot.ToArray();
        if (bitData[(int)BIT_DATA_SET.SK_TGT_STATE] == 1)
            GetTarget(ref slot, engine, p_id, src_card, CAST_ATT_TYPE.SKT_SKILL);
        return slot.ToArray();
    }

    /// <summary>
    /// Appends to slot without clearing it. Each entry is either 10000 + player index or a card's
    /// matchId; for example, player index 1 gives 10001.
    /// </summary>
    private void GetTarget(ref List<int> slot, BaseMatchEngine engine, int p_id, int src_card, CAST_ATT_TYPE cast_att_flag)
    {
        for (int pp = 0; pp < engine.iPlayerCount; ++pp)
        {
            if (ValidPlayer(engine.iPlayers[p_id], engine.iPlayers[pp], bitData[(int)BIT_DATA_SET.SK_TGT_PLAYER]))
            {
                // A player entry is added only when bit 8 of SK_TGT_POS is set and the player
                // lacks the excluding tokens. The exclusion is skipped when cast_att_flag is
                // SKT_ATT.
                if ((((int)bitData[(int)BIT_DATA_SET.SK_TGT_POS]) & (1 << 8)) != 0)
                {
                    bool isCharacter = false;
                    for (int t = 0; t < engine.iPlayers[pp].tokens.Count; t++)
                    {
                        if (cast_att_flag != CAST_ATT_TYPE.SKT_ATT)
                        {
                            if (engine.iPlayers[pp].tokens[t].token.id == 39 && engine.iPlayers[p_id].playerAllay == engine.iPlayers[pp].playerAllay)
                            {
                                isCharacter = true;
                                break;
                            }
                            if (engine.iPlayers[pp].tokens[t].token.id == 30 && engine.iPlayers[p_id].playerAllay != engine.iPlayers[pp].playerAllay)
                            {
                                isCharacter = true;
                                break;
                            }
                        }
                    }
                    if (!isCharacter)
                        slot.Add(10000 + pp);
                }
                for (int j = 0; j <= 7; j++)
                {
                    if ((((int)bitData[(int)BIT_DATA_SET.SK_TGT_POS]) & (1 << j)) != 0)
                    {
                        for (int c = 0; c < engine.iPlayers[pp].playerCards[j].Count; c++)
                        {
                            MatchCard card = engine.iPlayers[pp].playerCards[j][c];
                            // With SK_TGT_SET 1, cards pass through the same filter chain as in
                            // ValidSkill. With 2, only the base id must match SK_TGT_ONESEL. Any
                            // other value adds no cards, although player entries can still be
                            // added.
                            if (bitData[(int)BIT_DATA_SET.SK_TGT_SET] == 1)
                            {
                                if ((1 << card.cBase.baseType & bitData[(int)BIT_DATA_SET.SK_TGT_BTYPE]) == 0)
                                    continue;
                                if ((1 << card.cBase.baseType1 & bitData[(int)BIT_DATA_SET.SK_TGT_BTYPE2]) == 0)
                                    continue;
                                if (card.cBase.childType < 200 && (1 << card.cBase.childType & bitData[(int)BIT_DATA_SET.SK_TGT_CTYPE]) == 0)
                                    continue;
                                if (card.cBase.childType1 < 200 && (1 << card.cBase.childType1 & bitData[(int)BIT_DATA_SET.SK_TGT_CTYPE2]) == 0)
                                    continue;
                                if ((1 << card.cBase.side & bitData[(int)BIT_DATA_SET.SK_TGT_SIDE]) == 0)
                                    continue;
                                if (!ValidAttrib(card.cost, card.cBase.price, bitData[(int)BIT_DATA_SET.SK_TGT_PRICE]))
                                    continue;
                                if (!ValidAttrib(card.attack, card.cBase.skills[0].val1, bitData[(int)BIT_DATA_SET.SK_TGT_ATT1]))
                                    continue;
                                if (!ValidAttrib(card.hp, card.maxHp, bitData[(int)BIT_DATA_SET.SK_TGT_ATT2]))
                                    continue;
                                bool isCharacter = false;
                                for (int t = 0; t < card.tokens.Count; t++)
                                {
                                    if (cast_att_flag != CAST_ATT_TYPE.SKT_ATT)
                                    {
                                        if (card.tokens[t].token.id == 39 && engine.iPlayers[p_id].playerAllay == engine.iPlayers[pp].playerAllay)
                                        {
                                            isCharacter = true;
                                            break;
                                        }
                                        if (card.tokens[t].token.id == 30 && engine.iPlayers[p_id].playerAllay != engine.iPlayers[pp].playerAllay)
                                        {
                                            isCharacter = true;
                                            break;
                                        }
                                    }
                                }
                                if (isCharacter) continue;
                                slot.Add(card.matchId);
                            }
                            else if (bitData[(int)BIT_DATA_SET.SK_TGT_SET] == 2 && card.cBase.id == bitData[(int)BIT_DATA_SET.SK_TGT_ONESEL])
                            {
                                slot.Add(card.matchId);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// When SK_TGT_STATE is not 1, returns a single entry of 16 &lt;&lt; 24 (268435456) instead of
    /// targets. That value lies outside both the card match ids and the 10000 + player entries
    /// produced by GetTarget.
    /// </summary>
    public List<int> FindTarget(BaseMatchEngine engine, int p_id, int src_card, CAST_ATT_TYPE ca_type)
    {
        List<int> slot = new List<int>();
        if (bitData[(int)BIT_DATA_SET.SK_TGT_STATE] != 1)
        {
            slot.Add(16 << 24);
            return slot;
        }
        GetTarget(ref slot, engine, p_id, src_card, ca_type);
        return slot;
    }
    /// <summary>
    /// Traced case by case, SK_SQEN values 1, 3 and 16, plus any negative value, reach ValidSkill.
    /// The values 0, 2, and every value above 3 other than 16 are rejected.
    /// </summary>
    public bool ValidActSkill(BaseMatchEngine engine, int p_id, int src_card, CAST_ATT_TYPE ca_type)
    {
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 0)
            return false;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] > 3 &&
            bitData[(int)BIT_DATA_SET.SK_SQEN] != 16)
            return false;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 2)
            return false;
        return ValidSkill(engine, p_id, src_card, ca_type);
    }
    /// <summary>
    /// SK_SQEN must be nonzero and at most 2 + card_type. For example, card_type 1 allows SK_SQEN 1
    /// to 3, as well as negative values.
    /// </summary>
    public bool ValidCastSkill(BaseMatchEngine engine, int p_id, int card_type, int src_card, CAST_ATT_TYPE ca_type)
    {
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 0)
            return false;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] > (2 + card_type))
            return false;
        return ValidSkill(engine, p_id, src_card, ca_type);
    }
    /// <summary>
    /// A non-negative id is returned as is. Otherwise SK_SQEN selects a code: 3 gives 1005, 10 or
    /// 11 give 1006, 12 or 13 give 1004, 4 to 7 or 14 to 15 give 1003, and anything else gives -1.
    /// For example, id -1 with SK_SQEN 5 gives 1003.
    /// </summary>
    public int GetSkillContEff()
    {
        if (id >= 0)
            return id;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 3)
            return 1005;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 10 || bitData[(int)BIT_DATA_SET.SK_SQEN] == 11)
            return 1006;
        if (bitData[(int)BIT_DATA_SET.SK_SQEN] == 12 || bitData[(int)BIT_DATA_SET.SK_SQEN] == 13)
            return 1004;
        if ((bitData[(int)BIT_DATA_SET.SK_SQEN] >= 4 && bitData[(int)BIT_DATA_SET.SK_SQEN] <= 7)
            || (bitData[(int)BIT_DATA_SET.SK_SQEN] >= 14 && bitData[(int)BIT_DATA_SET.SK_SQEN] <= 15))
            return 1003;
        return -1;
    }
};
