/*
 * Draws a blue 17.8 by 10 rectangle in the editor's Scene view, centred on the object's x and y.
 */
using UnityEngine;

public class InGameScene : MonoBehaviour {
    void OnDrawGizmos()
    {
        DrawGizmosBox (new Vector2 (this.transform.position.x, this.transform.position.y), 17.8f, 10f, Color.blue);
    }

    /// <summary>
    /// Builds the four corners from half the width and height, e.g. a centre at (0, 0) gives x ±8.9
    /// and y ±5 at z 0, then joins them clockwise from the top left.
    /// </summary>
    void DrawGizmosBox(Vector2 center, float width, float height, Color color)
    {
        Vector3 topLeft = new Vector3 (center.x - width / 2, center.y + height / 2, 0f);
        Vector3 topRight = new Vector3 (center.x + width / 2, center.y + height / 2, 0f);
        Vector3 bottomLeft = new Vector3 (center.x - width / 2, center.y - height / 2, 0f);
        Vector3 bottomRight = new Vector3 (center.x + width / 2, center.y - height / 2, 0f);
        
        Gizmos.color = color;
        Gizmos.DrawLine (topLeft, topRight);
        Gizmos.DrawLine (topRight, bottomRight);
        Gizmos.DrawLine (bottomRight, bottomLeft);
        Gizmos.DrawLine (bottomLeft, topLeft);
    }
}
