using UnityEngine;

/// <summary>
/// The aiming arrow drawn while a card, hero or skill is dragged onto a target. Type 0 is an
/// attack or card arrow, type 1 a skill arrow; arrowTypes holds one look per type.
/// </summary>
public class MatchUISelectFlag : MonoBehaviour
{
    public GameObject[] arrowTypes;
    public Transform arrowHead;
    public GameObject targetFlag;

    Vector3 iFrom;

    public void Init(Vector3 from, Vector3 to, int type)
    {
        iFrom = from;
        transform.position = from;
        ChangeArrowType(type);
        TargetShow(false);
        OnMove(to);
    }

    /// <summary>
    /// The tail stays where the drag started; the head follows the finger.
    /// </summary>
    public void OnMove(Vector3 to)
    {
        transform.position = iFrom;
        if (arrowHead != null)
        {
            arrowHead.position = to;
        }
    }

    public void ChangeArrowType(int type)
    {
        for (int i = 0; i < arrowTypes.Length; i++)
        {
            NGUITools.SetActive(arrowTypes[i], i == type);
        }
    }

    /// <summary>
    /// Marks that the head is over a valid target.
    /// </summary>
    public void TargetShow(bool is_show)
    {
        if (targetFlag != null)
        {
            NGUITools.SetActive(targetFlag, is_show);
        }
    }
}
