/*
 * Scrolls and tiles the renderer's "_Illum" texture over time, and disables itself at start if the
 * material has no such property.
 */
using System;
using UnityEngine;


[Serializable]
public class TextureUVW_IllumAnimation : MonoBehaviour
{
	public int uvAnimationTileX;

	public int uvAnimationTileY;

	public float framesPerSecond;

	public float UVMapX;

	public float UVMapY;

	public TextureUVW_IllumAnimation()
	{
		uvAnimationTileX = 24;
		uvAnimationTileY = 1;
		framesPerSecond = 10f;
		UVMapX = 0.1f;
		UVMapY = 0.1f;
	}

	public void Start()
	{
		if (!this.renderer.material.HasProperty("_Illum"))
		{
			this.enabled = false;
		}
	}

	public void Update()
	{
		// Each tile spans a fraction of the texture; with the defaults the scale is (1/24, 1).
		Vector2 size = new Vector2(1f / this.uvAnimationTileX, 1f / this.uvAnimationTileY);
		// The offset grows steadily with elapsed time; at 0.1 per second, it reaches (0.5, 0.5)
		// after 5 seconds.
		float offsetX = Time.time * this.UVMapX;
		float offsetY = Time.time * this.UVMapY;
		this.renderer.material.SetTextureOffset("_Illum", new Vector2(offsetX, offsetY));
		this.renderer.material.SetTextureScale("_Illum", size);
	}
}
