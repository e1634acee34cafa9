using UnityEngine;

/// <summary>
/// A one-shot effect that reports its end: after duration seconds OnEffectFinished gets the
/// effect's object, which is then destroyed.
/// </summary>
public class EffectDelegate : MonoBehaviour
{
    public delegate void EffectFinished(GameObject effect);

    public float duration;
    public EffectFinished OnEffectFinished;

    float iTime;

    void Update()
    {
        iTime += Time.deltaTime;
        if (iTime >= duration)
        {
            if (OnEffectFinished != null)
            {
                EffectFinished cb = OnEffectFinished;
                OnEffectFinished = null;
                cb(gameObject);
            }
            Destroy(gameObject);
        }
    }
}
