using UnityEngine;

public class SkillRangeTest : MonoBehaviour 
{
    public float theta = 0.1f;
    public Transform player;
    /// <summary>
    /// -1 turns drawing off. 0 selects the sector and 1 the rectangle.
    /// </summary>
    public int type = -1;
    public float param1;
    public float param2;
    public float param3;

    void OnDrawGizmos()
    {
        if(player == null || type == -1)
        {
            return;
        }

        // Drawing happens with the player's localToWorldMatrix, so Vector3.forward means the
        // player's facing. The previous matrix and colour are put back at the end so later gizmos
        // are unaffected.
        Matrix4x4 org = Gizmos.matrix;
        Gizmos.matrix = player.localToWorldMatrix;
        Color orgColor = Gizmos.color;
        Gizmos.color = Color.red;
        if (0 == type)
        {
            Vector3 pre = Vector3.zero;
            Vector3 first = Vector3.zero;
            Vector3 end = Vector3.zero;

            if (param2 > 360)
            {
                param2 %= 360;
            }
            float child = param2 / 360f;
            // Start angle in turns, chosen so the arc is centred on +Z. For param2 = 90, left =
            // 45/360, so the arc runs from 45° to 135°, whose midpoint of 90° is +Z in this x =
            // cos, z = sin layout.
            float left = (180f - param2) / 2f / 360f;
            for (float i = 2 * Mathf.PI * left; i < 2 * Mathf.PI * (child + left); i += theta)
            {
                float x = param1 * Mathf.Cos(i);
                float y = param1 * Mathf.Sin(i);
                end = new Vector3(x, 0, y);
                // Only the first step matches the start exactly, so it is saved as the first edge
                // point rather than connected to the origin.
                if(i == 2 * Mathf.PI * left)
                {
                    first = end;
                }
                else
                {
                    Gizmos.DrawLine(pre, end);
                }
                pre = end;
            }

            // A partial arc gets its last segment to the exact end angle plus two radii to the
            // origin. A full circle just closes back onto its first point.
            if (param2 < 360)
            {
                end = new Vector3(param1 * Mathf.Cos(2 * Mathf.PI * (child + left)), 0, param1 * Mathf.Sin(2 * Mathf.PI * (child + left)));
                Gizmos.DrawLine(pre, end);
                Gizmos.DrawLine(Vector3.zero, first);
                Gizmos.DrawLine(Vector3.zero, end);
            }
            else
            {
                Gizmos.DrawLine(pre, first);
            }
        }
        else if (1 == type)
        {
            // v1 and v2 are the back corners at the player. v3 and v4 are the far corners param2
            // ahead.
            Vector3 v1 = Vector3.left * param1 * 0.5f;
            Vector3 v2 = Vector3.right * param1 * 0.5f;
            Vector3 v3 = v1 + Vector3.forward * param2;
            Vector3 v4 = v2 + Vector3.forward * param2;
            Gizmos.DrawLine(v1, v3);
            Gizmos.DrawLine(v2, v4);
            Gizmos.DrawLine(v3, v4);

            Gizmos.DrawLine(Vector3.zero, v1);
            Gizmos.DrawLine(Vector3.zero, v2);
        }

        Gizmos.color = Color.green;
        Gizmos.DrawLine(Vector3.zero, Vector3.forward * 20);
        Gizmos.color = orgColor;
        Gizmos.matrix = org;
    }

    public void Draw(Transform player, int type, float param1, float param2)
    {
        this.player = player;
        this.type = type;
        this.param1 = param1;
        this.param2 = param2;
    }
}
