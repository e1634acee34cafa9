/*
 * Describes a UI effect: icon id, prefab path, position and scale.
 */
using UnityEngine;

public class UIEffectData{

    public string iconId;

    public string prefabPath;

    public Vector3 pos;

    public float scale;

}
