/*
 * Copies this object's BoxCollider footprint into another collider's x and y centre and size,
 * keeping that collider's z values. With m_Camera set, the rectangle is re-projected from
 * m_Camera's screen space into the talk camera's world space.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.Tasks.Base;
using FY.TimeTaskFolder;

public class TutorialMsg : MonoBehaviour
{
    public string m_pName;

    public UICamera m_Camera;

    public void GetProjectedCollider(BoxCollider outcollider)
    {
        //只适用于BoxCollider
        BoxCollider localcollider = this.collider as BoxCollider;
        if (localcollider == null)
            return;

        // Uses lossyScale only and ignores rotation: scale 2, centre (1,0,0) and size (1,1,1) give
        // an offset of (2,0,0) and size (2,2,2).
        Vector3 pos = transform.position + Vector3.Scale(transform.lossyScale, localcollider.center);
        Vector3 size = Vector3.Scale(transform.lossyScale, localcollider.size);

        if (m_Camera == null)
        {
            outcollider.center = new Vector3(pos.x, pos.y, outcollider.center.z);
            outcollider.size = new Vector3(size.x, size.y, outcollider.size.z);
        }
        else
        {
            CameraTalk cameratalk = GData.m_CameraTalk;
            Vector3 p1;
            Vector3 p2;

            p1 = cameratalk.camera.ScreenToWorldPoint(m_Camera.camera.WorldToScreenPoint(pos + 0.5f * size));
            p2 = cameratalk.camera.ScreenToWorldPoint(m_Camera.camera.WorldToScreenPoint(pos - 0.5f * size));

            // Projected corners may swap order, so size uses absolute differences.
            outcollider.center = new Vector3((p1.x + p2.x) / 2, (p1.y + p2.y) / 2, outcollider.center.z);
            outcollider.size = new Vector3(Mathf.Abs(p1.x - p2.x), Mathf.Abs(p1.y - p2.y), outcollider.size.z);
        }
    }
}
