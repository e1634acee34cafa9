// Replacement of the NGUI UI kit: UIWidgetContainer, the base of the kit's interactive controls.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
