using System;
using UnityEngine;

/// <summary>
/// One effect of TextureEffects: each tick moves the offset of the texture named textureName by
/// offsetStep, kept between 0 and 1.
/// </summary>
[Serializable]
public class TextureParameter {

	public string textureName = "_MainTex";
	public Vector2 offsetStep;

	public void Execute(Material material) {
		Vector2 offset = material.GetTextureOffset(textureName) + offsetStep;
		material.SetTextureOffset(textureName, new Vector2(Wrap(offset.x), Wrap(offset.y)));
	}

	// Negative values wrap too, e.g. -0.25 becomes 0.75.
	static float Wrap(float value) {
		value %= 1;
		return value < 0 ? value + 1 : value;
	}
}
