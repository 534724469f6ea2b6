/*
 * Draws a translucent filled box and a wire box matching the RectTransform's size while the object
 * is selected in the editor.
 */
using UnityEngine;

public class bl_WorldSpace : MonoBehaviour
{
    [Header("Use UI editor Tool for scale the wordSpace")]
    public Color GizmoColor = new Color(1, 1, 1, 0.75f);

    void OnDrawGizmosSelected()
    {
        var Rect = GetComponent<RectTransform>();
        Vector3 v = Rect.sizeDelta;
        Vector3 pos = Rect.localPosition;
        Gizmos.color = GizmoColor;
        // The rect's width maps to X and its height to Z, with a fixed thickness of 2.
        Gizmos.DrawCube(pos, new Vector3(v.x, 2, v.y));
        Gizmos.DrawWireCube(pos, new Vector3(v.x, 2, v.y));
    }
}
