/*
 * Draws a pulsing laser from this object along its forward axis, raised by the pointer's local
 * height. The beam ends where PerFrameRaycast last hit or, with no hit, at the ray's maximum
 * distance. Each frame the main and noise textures scroll and are scaled with beam length so the
 * pattern keeps its density, and the pointer marker is shown only at a hit.
 */
using UnityEngine;

[RequireComponent(typeof(PerFrameRaycast))]
public class LaserScope : MonoBehaviour
{
    public GameObject pointer;

    LineRenderer lRenderer;
    public float scrollSpeed = 0.5f;
    public float pulseSpeed = 1.5f;

    float aniTime = 0;
    float aniDir = 1;
    PerFrameRaycast raycast;
    public float noiseSize = 1;
    public float maxWidth = 0.5f;
    public float minWidth = 0.2f;
    private float m_fHeightOffset = 1.0f;
    private Vector2 vTexOffset;
    private Vector2 vTexScale;
	void Start()
    {
        if (pointer)
        {
            m_fHeightOffset = pointer.transform.localPosition.y;
        }
        lRenderer = gameObject.GetComponent<LineRenderer>();
        aniTime = 0;
        raycast = GetComponent<PerFrameRaycast>();
        vTexOffset = new Vector2(0.0f, 0.0f);
        vTexScale = new Vector2(1.0f, 1.0f);
	}

	void Update()
    {
        vTexOffset.x += Time.deltaTime * aniDir * scrollSpeed;
        renderer.material.mainTextureOffset = vTexOffset;
        renderer.material.SetTextureOffset("_NoiseTex", new Vector2(-Time.time * aniDir * scrollSpeed, 0));
        // PingPong moves t from 0 to 1 and back, so with minWidth 0.2 and maxWidth 0.5 the width
        // swings between 0.1 and 0.5.
        float t = Mathf.PingPong(Time.time * pulseSpeed, 1);
        t = Mathf.Max(minWidth, t) * maxWidth;
        lRenderer.SetWidth(t, t);
        lRenderer.SetPosition(0, transform.position + Vector3.up * m_fHeightOffset);
        RaycastHit hit = raycast.GetHitInfo();
        if (hit.transform)
        {
            lRenderer.SetPosition(1, transform.position + hit.distance * transform.forward + Vector3.up * m_fHeightOffset);
            // Tiling grows with distance, so a hit 20 units away tiles the main texture twice.
            vTexScale.x = 0.1f * hit.distance;
            renderer.material.mainTextureScale = vTexScale;
            renderer.material.SetTextureScale("_NoiseTex", new Vector2(0.1f * hit.distance * noiseSize, noiseSize));
            if (pointer)
            {
                pointer.renderer.enabled = true;
                // The pointer is pulled back 2% of the way toward the emitter so it sits just in
                // front of the hit surface.
                pointer.transform.position = hit.point + (transform.position - hit.point) * 0.02f + Vector3.up * m_fHeightOffset;
            }
        }
        else
        {
            if (pointer)
            {
                pointer.renderer.enabled = false;
            }
            float d = raycast.m_fMaxDistance;
            lRenderer.SetPosition(1, transform.position + d * transform.forward + Vector3.up * m_fHeightOffset);
            vTexScale.x = 0.1f * d;
            renderer.material.mainTextureScale = vTexScale;
            renderer.material.SetTextureScale("_NoiseTex", new Vector2(0.1f * d * noiseSize, noiseSize));
        }
    }
}
