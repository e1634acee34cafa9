using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds and plays the match effects. An effect is named by its type and step ("EFF_101_2") and
/// its prefab is loaded from Resources/Effects/; a missing prefab means the effect does not exist,
/// so nothing plays and callers go on at once.
/// </summary>
public class EffectManager
{
    public static Transform hideConst;
    public static Transform[] showLayer;
    public static Transform[] transCreatures;
    /// <summary>
    /// Distance between the first two creature slots; flying effects scale by it.
    /// </summary>
    public static float standardDist;

    const string EFFECT_PATH = "Effects/";
    const string CARD_ACTIVE_EFFECT = "EFF_CardActive";

    /// <summary>
    /// Loaded prefabs by name; a null entry remembers a missing one.
    /// </summary>
    private Dictionary<string, GameObject> iPrefabs;
    /// <summary>
    /// Instances made here, destroyed with the manager.
    /// </summary>
    private List<GameObject> iInstances;
    private GameObject iCardActive;

    public EffectManager()
    {
        iPrefabs = new Dictionary<string, GameObject>();
        iInstances = new List<GameObject>();
        iCardActive = null;
    }

    private GameObject LoadPrefab(string name)
    {
        if (!iPrefabs.ContainsKey(name))
        {
            iPrefabs.Add(name, Resources.Load<GameObject>(EFFECT_PATH + name));
        }
        return iPrefabs[name];
    }

    private static string EffectName(int type, int step)
    {
        return "EFF_" + type + "_" + step;
    }

    /// <summary>
    /// The effect's name, or null when type and step have no effect.
    /// </summary>
    public string GetEffect(int type, int step)
    {
        string name = EffectName(type, step);
        if (LoadPrefab(name) != null)
        {
            return name;
        }
        return null;
    }

    public GameObject GetPrefab(int type, int step)
    {
        return LoadPrefab(EffectName(type, step));
    }

    /// <summary>
    /// The shared effect lit on a card whose skill is active; null when it has no prefab.
    /// </summary>
    public GameObject GetCardActiveEffect()
    {
        if (iCardActive == null)
        {
            GameObject prefab = LoadPrefab(CARD_ACTIVE_EFFECT);
            if (prefab != null)
            {
                iCardActive = Spawn(prefab);
                NGUITools.SetActive(iCardActive, false);
            }
        }
        return iCardActive;
    }

    /// <summary>
    /// Plays effect type/step from slot toward slot2, using eff when one was made in advance.
    /// eff returns the playing instance (null when there is none) and timer its duration. waitNo
    /// stays -1: no effect here is drawn by the card itself.
    /// </summary>
    public void PlayEffect(int type, int step, Transform slot, ref float timer, ref GameObject eff, ref int waitNo, Transform slot2 = null, int p_id = 0, GameObject next = null)
    {
        if (eff == null)
        {
            GameObject prefab = GetPrefab(type, step);
            if (prefab != null)
            {
                eff = Spawn(prefab);
            }
        }
        if (eff != null)
        {
            timer = StartEffect(eff, slot, slot2);
            BaseEffect be = eff.GetComponent<BaseEffect>();
            if (be != null)
            {
                be.SetStartPlayer(p_id);
                if (next != null)
                {
                    be.SetNext(next, slot2 != null ? slot2 : slot);
                }
            }
        }
    }

    /// <summary>
    /// Plays a named effect once on slot.
    /// </summary>
    public void PlayEffectImm(string name, Transform slot, Transform x)
    {
        GameObject prefab = LoadPrefab(name);
        if (prefab != null)
        {
            StartEffect(Spawn(prefab), slot, x);
        }
    }

    /// <summary>
    /// Plays the card's own entry effect and returns its duration, or -1 when the card has none.
    /// </summary>
    public float PlayEnterEff(int cardId, Transform slot, Transform x)
    {
        GameObject prefab = LoadPrefab("EFF_In_" + cardId);
        if (prefab == null)
        {
            return -1f;
        }
        return StartEffect(Spawn(prefab), slot, x);
    }

    /// <summary>
    /// A copy of prefab, destroyed with the manager.
    /// </summary>
    private GameObject Spawn(GameObject prefab)
    {
        GameObject eff = Object.Instantiate(prefab) as GameObject;
        iInstances.Add(eff);
        return eff;
    }

    /// <summary>
    /// An instance without a BaseEffect just sits on its slot and takes no time.
    /// </summary>
    private float StartEffect(GameObject eff, Transform slot, Transform end)
    {
        NGUITools.SetActive(eff, true);
        BaseEffect be = eff.GetComponent<BaseEffect>();
        if (be == null)
        {
            eff.transform.parent = slot;
            eff.transform.localPosition = Vector3.zero;
            return 0f;
        }
        Transform layer = null;
        if (showLayer != null && showLayer.Length > 0)
        {
            layer = showLayer[0];
        }
        be.Init(slot, layer, end);
        return be.GetDuration();
    }

    public void Destory()
    {
        for (int i = 0; i < iInstances.Count; i++)
        {
            if (iInstances[i] != null)
            {
                Object.Destroy(iInstances[i]);
            }
        }
        iInstances.Clear();
        iPrefabs.Clear();
        iCardActive = null;
    }
}
