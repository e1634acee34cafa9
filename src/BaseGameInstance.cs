/*
 * Builds story instances (menu entries, items and special items) from rows of string columns and
 * tracks whether each one can be selected. CreateItem reads the columns in a fixed order and picks
 * a subclass from bits of the type column. The static Get*Array helpers turn delimited cells into
 * arrays and rewards: ',' separates values within a group, '|' separates groups and '/' separates
 * reward groups. CreatItem deep-copies a loaded instance and resets its selection state.
 * SetCanSelect fills canSelected from the player's level, from prerequisite instances looked up
 * through GameLoader, or, for type 0x200 nodes, from the states of child instances, so
 * prerequisites and children need their own states set first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BaseGameInstance
{
    /// <summary>
    /// Selection states kept in canSelected; they are zero or negative, so a positive canSelected
    /// can hold the id of a blocking prerequisite instead.
    /// </summary>
    public const int STATE_INIT_NOT = -3;
    public const int STATE_LEVEL_NOT = -2;
    public const int STATE_NOT_COMPLET = -1;
    public const int STATE_COMPLET = 0;

    /// <summary>
    /// Values stored in mark, which CreateItem parses from the fourth column with a default of 0.
    /// </summary>
    public const int MARK_NULL = 0;
    public const int MARK_NEW = 1;
    public const int MARK_HOT = 2;

    public int type;

    public int id;

    public int parentId;
    /// <summary>
    /// Child instance ids; CreateItem fills them only for type 0x200 and 0x201 rows, and
    /// SetCanSelect reads them for 0x200 nodes.
    /// </summary>
    public int[] subId;

    public int levelLimit;
    /// <summary>
    /// Prerequisite instance ids that must all be complete before this instance becomes selectable;
    /// null when the cell was empty or held a lone -1.
    /// </summary>
    public int[] instLimit;

    public int ticket;

    public string atalasName;

    public string picture;
    public string picName;

    public string name;
    public string desc;

    public float mx;
    public float my;
    public float nx;
    public float ny;
    /// <summary>
    /// Collision rectangles of four values each, divided by 100 in CreateItem; item rows are also
    /// shifted by -0.5.
    /// </summary>
    public float[][] colBounds;

    public int[] enemyID;

    public int mark;

    /// <summary>
    /// Stays STATE_INIT_NOT until SetCanSelect runs; afterwards it holds one of the STATE_
    /// constants or the positive id of the first unmet prerequisite.
    /// </summary>
    public int canSelected = STATE_INIT_NOT;

    protected BaseGameInstance()
    {

    }

    /// <summary>
    /// Marks this instance complete when rec_id matches its id; other ids leave the state
    /// unchanged, so a caller can pass one id to every instance.
    /// </summary>
    public virtual void SetCanSelect(int rec_id)
    {
        if (id == rec_id)
        {
            canSelected = STATE_COMPLET;
        }
    }

    /// <summary>
    /// Once complete, an instance stays complete: later calls return here without rechecking level
    /// or prerequisites.
    /// </summary>
    public virtual void SetCanSelect()
    {
        if (canSelected == STATE_COMPLET)
        {
            return;
        }

        // Non-node branch: the level requirement is checked first, so a level that is too low
        // reports STATE_LEVEL_NOT even when prerequisites are also unmet.
        if (type != 0x200)
        {
            //不是节点
            if (levelLimit > BaseGameEngine.GetController().playerData.tLevel)
            {
                canSelected = STATE_LEVEL_NOT;
            }
            else if (instLimit != null)
            {
                // Prerequisites are checked in order and the first unmet one wins: with instLimit
                // {12, 15}, where 12 is complete and 15 is not, canSelected becomes 15. An id with
                // no loaded instance blocks only when it is positive, so a -1 from parsing is
                // skipped.
                for (int i=0; i<instLimit.Length; i++)
                {
                    BaseGameInstance gi = GameLoader.Instance().GetStoryInstance(instLimit[i]);
                    if (gi != null)
                    {
                        if (gi.canSelected == STATE_COMPLET)
                        {
                        }
                        else
                        {
                            canSelected = instLimit[i];
                            return;
                        }
                    }
                    else if (instLimit[i] > 0)
                    {
                        canSelected = instLimit[i];
                        return;
                    }
                }
                // All prerequisites are met: the instance is selectable but not yet completed.
                canSelected = STATE_NOT_COMPLET;
            }
            else
            {
                canSelected = STATE_NOT_COMPLET;
            }
        }
        else if (subId != null && subId.Length > 0)
        {
            //是节点
            int count = 0;
            // Reads each child's current canSelected, so a child evaluated after the node is seen
            // with its old state. Children that are not loaded count neither as complete nor as
            // pending.
            for (int i = 0; i < subId.Length; ++i)
            {
                BaseGameInstance gi = GameLoader.Instance().GetStoryInstance(subId[i]);
                if (gi != null)
                {
                    if (gi.canSelected == STATE_NOT_COMPLET)
                    {
                        canSelected = STATE_NOT_COMPLET;
                        return;
                    }
                    else if (gi.canSelected == STATE_COMPLET)
                    {
                        count++;
                    }
                }
            }
            // With three children in states 0, 0 and -2, count is 2 and no child is -1, so neither
            // branch applies and canSelected keeps its previous value. All three complete gives
            // STATE_COMPLET, and none complete gives STATE_LEVEL_NOT.
            if (count >= subId.Length)
            {
                canSelected = STATE_COMPLET;
            }
            else if (count <= 0)
            {
                canSelected = STATE_LEVEL_NOT;
            }
        }
        else
        {
            // A node with a null or empty child list goes back to the initial state.
            canSelected = STATE_INIT_NOT;
        }
    }

    /// <summary>
    /// Splits on ',' and parses each part with a default of -1. A single part that parses to -1
    /// yields null, but several parts are kept as they are: "7" gives {7}, "-1" gives null, and
    /// "4,-1" gives {4, -1}.
    /// </summary>
    public static int[] GetIntArray(string attr)
    {
        if (string.IsNullOrEmpty(attr))
        {
            return null;
        }
        string[] strs = attr.Split(',');
        int[] ints = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            ints[i] = (int)GameLoader.StringToInt32(strs[i], -1);
        }
        if (ints.Length > 1)
        {
            return ints;
        }
        else if (ints.Length > 0 && ints[0] != -1)
        {
            return ints;
        }
        return null;
    }
    public static float[] GetFloatArray(string attr)
    {
        if (string.IsNullOrEmpty(attr))
        {
            return null;
        }
        string[] strs = attr.Split(',');
        float[] floats = new float[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            floats[i] = GameLoader.StringToFloat(strs[i], -1);
        }
        if (floats.Length > 1)
        {
            return floats;
        }
        else if (floats.Length > 0 && floats[0] != -1)
        {
            return floats;
        }
        return null;
    }
    /// <summary>
    /// Splits groups on '|' and parses each one with GetIntArray, so a group can come back null:
    /// "1,2|-1" gives {{1, 2}, null}.
    /// </summary>
    public static int[][] GetIntArrays(string attr)
    {
        if (string.IsNullOrEmpty(attr))
        {
            return null;
        }
        string[] strs = attr.Split('|');
        int[][] ints = new int[strs.Length][];
        for (int i = 0; i < strs.Length; i++)
        {
            ints[i] = GetIntArray(strs[i]);
        }
        return ints;
    }
    /// <summary>
    /// Uses the same grouping as GetIntArrays over GetFloatArray; CreateItem uses it for positions
    /// and collision bounds.
    /// </summary>
    public static float[][] GetFloatArrays(string attr)
    {
        if (string.IsNullOrEmpty(attr))
        {
            return null;
        }
        string[] strs = attr.Split('|');
        float[][] floats = new float[strs.Length][];
        for (int i = 0; i < strs.Length; i++)
        {
            floats[i] = GetFloatArray(strs[i]);
        }
        return floats;
    }
    /// <summary>
    /// Each '|' group must give at least three ints, read as type, subtype and amount; extra values
    /// are ignored, and shorter or null groups are skipped, so "3,101,2|5,1" gives one reward. A
    /// non-empty cell whose groups are all skipped returns an empty list rather than null.
    /// </summary>
    public static List<GameReward> GetRewardArray(string attr)
    {
        if (string.IsNullOrEmpty(attr))
        {
            return null;
        }
        string[] strs = attr.Split('|');
        List<GameReward> rewards = new List<GameReward>();
        for (int i = 0; i < strs.Length; i++)
        {
            int[] ints = GetIntArray(strs[i]);
            if (ints == null || ints.Length < 3)
            {
                continue;
            }
            GameReward reward = new GameReward();
            reward.rewardType = ints[0];
            reward.rewardSubtype = ints[1];
            reward.rewardAmount = ints[2];
            rewards.Add(reward);
        }
        return rewards;
    }
    /// <summary>
    /// Splits on '/' into reward groups; a group that parses to nothing becomes an empty array, so
    /// no entry is null: "3,1,2/" gives one group holding one reward and one empty group.
    /// </summary>
    public static GameReward[][] GetRewardArrays(string attr)
    {
        if (string.IsNullOrEmpty(attr))
        {
            return null;
        }
        string[] strs = attr.Split('/');
        GameReward[][] rewards = new GameReward[strs.Length][];
        for (int i = 0; i < strs.Length; i++)
        {
            rewards[i] = (GetRewardArray(strs[i]) ?? new List<GameReward>()).ToArray();
        }
        return rewards;
    }

    /// <summary>
    /// A reward list copied reward by reward; null stays null.
    /// </summary>
    private static List<GameReward> CopyRewards(List<GameReward> from)
    {
        if (from == null)
        {
            return null;
        }
        List<GameReward> rewards = new List<GameReward>(from.Count);
        for (int i = 0; i < from.Count; i++)
        {
            GameReward reward = new GameReward();
            reward.rewardType = from[i].rewardType;
            reward.rewardSubtype = from[i].rewardSubtype;
            reward.rewardAmount = from[i].rewardAmount;
            rewards.Add(reward);
        }
        return rewards;
    }

    /// <summary>
    /// Deep-copies an instance whose runtime type is exactly GameInstanceMenu or GameInstanceItem;
    /// any other runtime type, subclasses included, returns null. Arrays and reward lists are
    /// copied, so changing the copy leaves the loaded instance untouched.
    /// </summary>
    public static BaseGameInstance CreatItem(BaseGameInstance aBGI)
    {
        if (aBGI.GetType() == typeof(GameInstanceMenu))
        {
            GameInstanceMenu abgi = aBGI as GameInstanceMenu;
            GameInstanceMenu gi = new GameInstanceMenu();
            gi.id = abgi.id;
            gi.parentId = abgi.parentId;
            gi.type = abgi.type;
            gi.name = abgi.name;
            gi.desc = abgi.desc;
            gi.levelLimit = abgi.levelLimit;
            gi.mark = abgi.mark;
            gi.instLimit = new int[abgi.instLimit.Length];
            abgi.instLimit.CopyTo(gi.instLimit, 0);
            gi.ticket = abgi.ticket;
            gi.enemyID = new int[abgi.enemyID.Length];
            abgi.enemyID.CopyTo(gi.enemyID, 0);
            gi.atalasName = abgi.atalasName;
            gi.picture = abgi.picture;
            gi.picName = abgi.picName;
            gi.mx = abgi.mx;
            gi.my = abgi.my;
            gi.nx = abgi.nx;
            gi.ny = abgi.ny;
            if (abgi.colBounds != null)
            {
                gi.colBounds = new float[abgi.colBounds.Length][];
                for (int i = 0; i < abgi.colBounds.Length; i++)
                {
                    gi.colBounds[i] = new float[abgi.colBounds[i].Length];
                    abgi.colBounds[i].CopyTo(gi.colBounds[i], 0);
                }
            }
            // The copy starts unevaluated, so SetCanSelect must run on it before its state is
            // used.
            gi.canSelected = STATE_INIT_NOT;
            return gi;
        }
        else if (aBGI.GetType() == typeof(GameInstanceItem))
        {
            GameInstanceItem abgi = aBGI as GameInstanceItem;
            GameInstanceItem gi = new GameInstanceItem();
            gi.id = abgi.id;
            gi.parentId = abgi.parentId;
            gi.type = abgi.type;
            gi.name = abgi.name;
            gi.desc = abgi.desc;
            gi.instLimit = new int[abgi.instLimit.Length];
            abgi.instLimit.CopyTo(gi.instLimit, 0);
            gi.ticket = abgi.ticket;
            gi.enemyID = new int[abgi.enemyID.Length];
            abgi.enemyID.CopyTo(gi.enemyID, 0);
            gi.levelLimit = abgi.levelLimit;
            gi.mark = abgi.mark;
            gi.headId = abgi.headId;
            gi.rewards = CopyRewards(abgi.rewards);
            gi.drop = CopyRewards(abgi.drop);
            gi.lscrName = abgi.lscrName;
            gi.atalasName = abgi.atalasName;
            gi.picture = abgi.picture;
            gi.picName = abgi.picName;
            gi.mx = abgi.mx;
            gi.my = abgi.my;
            gi.nx = abgi.nx;
            gi.ny = abgi.ny;
            if (abgi.colBounds != null)
            {
                gi.colBounds = new float[abgi.colBounds.Length][];
                for (int i = 0; i < abgi.colBounds.Length; i++)
                {
                    gi.colBounds[i] = new float[abgi.colBounds[i].Length];
                    abgi.colBounds[i].CopyTo(gi.colBounds[i], 0);
                }
            }
            if (abgi.plots != null)
            {
                gi.plots = new int[abgi.plots.Length];
                abgi.plots.CopyTo(gi.plots, 0);
            }
            gi.canSelected = STATE_INIT_NOT;
            return gi;
        }
        return null;
    }

    /// <summary>
    /// Columns are read in a fixed order through the running index ii: id, parentId, type and mark
    /// first, then a layout chosen by type. Bits 16–19 of type equal to 1 give a menu row, and
    /// equal to 0 give an item row, with 0x201 as a special item; any other value returns null.
    /// </summary>
    public static BaseGameInstance CreateItem(string[] attrs)
    {
        int ii = 0;
        int id = GameLoader.StringToInt32(attrs[ii++], -1);
        int parentId = GameLoader.StringToInt32(attrs[ii++], -1);
        int type = GameLoader.StringToInt32(attrs[ii++], -1);
        int mark = GameLoader.StringToInt32(attrs[ii++], 0);
        if ((type & 0xf0000) == 0x10000)
        {
            GameInstanceMenu gi = new GameInstanceMenu();
            gi.id = id;
            gi.parentId = parentId;
            gi.type = type;
            gi.mark = mark;
            gi.name = attrs[ii++];
            gi.desc = attrs[ii++];
            gi.levelLimit = GameLoader.StringToInt32(attrs[ii++], 0);
            gi.instLimit = BaseGameInstance.GetIntArray(attrs[ii++]);
            gi.ticket = GameLoader.StringToInt32(attrs[ii++], 0);
            gi.enemyID = BaseGameInstance.GetIntArray(attrs[ii++]);
            // Skips the four columns that item rows use for headId, rewards, drop and lscrName, so
            // atalasName and the later columns sit at the same positions in both layouts.
            ii++;
            ii++;
            ii++;
            ii++;
            gi.atalasName = attrs[ii++];
            gi.picture = attrs[ii++];
            gi.picName = attrs[ii++];
            // Positions come as two groups of two values: the first group goes to nx and ny and
            // the second to mx and my, so "10,20|30,40" gives nx=10, ny=20, mx=30 and my=40.
            float[][] pos = BaseGameInstance.GetFloatArrays(attrs[ii++]);
            if (pos != null)
            {
                gi.mx = pos[1][0];
                gi.my = pos[1][1];
                gi.nx = pos[0][0];
                gi.ny = pos[0][1];
            }
            pos = BaseGameInstance.GetFloatArrays(attrs[ii++]);
            if (pos != null)
            {
                // Menu bounds are only divided by 100, so 50 becomes 0.5; each group must hold at
                // least four values.
                gi.colBounds = new float[pos.Length][];
                for (int i = 0; i < pos.Length; i++)
                {
                    gi.colBounds[i] = new float[4];
                    for (int j = 0; j < 4; j++)
                    {
                        gi.colBounds[i][j] = pos[i][j] / 100f;
                    }
                }
            }
            gi.canSelected = STATE_INIT_NOT;
            return gi;
        }
        else if ((type & 0xf0000) == 0x0000)
        {
            if (type == 0x201)
            {
                GameInstanceSpecialItem gi = new GameInstanceSpecialItem();
                gi.id = id;
                gi.parentId = parentId;
                gi.type = type;
                gi.mark = mark;
                gi.name = attrs[ii++];
                gi.desc = attrs[ii++];
                gi.levelLimit = GameLoader.StringToInt32(attrs[ii++], 0);
                // Special items store their child ids in the column that other items use for
                // instLimit.
                gi.subId = BaseGameInstance.GetIntArray(attrs[ii++]);
                gi.ticket = GameLoader.StringToInt32(attrs[ii++], 0);
                gi.enemyID = BaseGameInstance.GetIntArray(attrs[ii++]);
                gi.headId = GameLoader.StringToInt32(attrs[ii++], -1);
                gi.rewards = BaseGameInstance.GetRewardArray(attrs[ii++]);
                gi.drop = BaseGameInstance.GetRewardArray(attrs[ii++]);
                gi.lscrName = attrs[ii++];
                gi.atalasName = attrs[ii++];
                gi.picture = attrs[ii++];
                gi.picName = attrs[ii++];
                float[][] pos = BaseGameInstance.GetFloatArrays(attrs[ii++]);
                if (pos != null)
                {
                    gi.mx = pos[1][0];
                    gi.my = pos[1][1];
                    gi.nx = pos[0][0];
                    gi.ny = pos[0][1];
                }
                pos = BaseGameInstance.GetFloatArrays(attrs[ii++]);
                if (pos != null)
                {
                    gi.colBounds = new float[pos.Length][];
                    for (int i = 0; i < pos.Length; i++)
                    {
                        gi.colBounds[i] = new float[4];
                        for (int j = 0; j < 4; j++)
                        {
                            // Item bounds are divided by 100 and shifted by -0.5, so 50 becomes 0
                            // and 150 becomes 1.
                            gi.colBounds[i][j] = pos[i][j] / 100f - 0.5f;
                        }
                    }
                }
                // Plots are read only when the row has at least two columns past the bounds; ii is
                // advanced once before the read, so the column right after the bounds is passed
                // over.
                if (ii + 1 < attrs.Length)
                {
                    ii++;
                    gi.plots = new int[4];
                    gi.plots = BaseGameInstance.GetIntArray(attrs[ii]);
                }
                gi.canSelected = STATE_INIT_NOT;
                return gi;
            }

            GameInstanceItem tbItem = new GameInstanceItem();
            tbItem.id = id;
            tbItem.parentId = parentId;
            tbItem.type = type;
            tbItem.mark = mark;
            tbItem.name = attrs[ii++];
            tbItem.desc = attrs[ii++];
            tbItem.levelLimit = GameLoader.StringToInt32(attrs[ii++], 0);
            // Type 0x200 rows are nodes and put child ids in this column; all other item rows put
            // prerequisites here.
            if (type != 0x200)
            {
                tbItem.instLimit = BaseGameInstance.GetIntArray(attrs[ii++]);
            }
            else
            {
                tbItem.subId = BaseGameInstance.GetIntArray(attrs[ii++]);
            }
            tbItem.ticket = GameLoader.StringToInt32(attrs[ii++], 0);
            tbItem.enemyID = BaseGameInstance.GetIntArray(attrs[ii++]);
            tbItem.headId = GameLoader.StringToInt32(attrs[ii++], -1);
            tbItem.rewards = BaseGameInstance.GetRewardArray(attrs[ii++]);
            tbItem.drop = BaseGameInstance.GetRewardArray(attrs[ii++]);
            tbItem.lscrName = attrs[ii++];
            tbItem.atalasName = attrs[ii++];
            tbItem.picture = attrs[ii++];
            tbItem.picName = attrs[ii++];
            float[][] pos2 = BaseGameInstance.GetFloatArrays(attrs[ii++]);
            if (pos2 != null)
            {
                tbItem.mx = pos2[1][0];
                tbItem.my = pos2[1][1];
                tbItem.nx = pos2[0][0];
                tbItem.ny = pos2[0][1];
            }
            pos2 = BaseGameInstance.GetFloatArrays(attrs[ii++]);
            if (pos2 != null)
            {
                tbItem.colBounds = new float[pos2.Length][];
                for (int i = 0; i < pos2.Length; i++)
                {
                    tbItem.colBounds[i] = new float[4];
                    for (int j = 0; j < 4; j++)
                    {
                        tbItem.colBounds[i][j] = pos2[i][j] / 100f - 0.5f;
                    }
                }
            }
            if (ii+1 < attrs.Length)
            {
                ii++;
                tbItem.plots = new int[4];
                tbItem.plots = BaseGameInstance.GetIntArray(attrs[ii]);
            }
            tbItem.canSelected = STATE_INIT_NOT;
            return tbItem;
        }
        return null;
    }
}
