/*
 * Slide entry set in the Inspector by texture only; its hidden fields start as transparent white,
 * at the origin, with zero rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class SlideData
{
	public Texture texture;
	[HideInInspector] public Color color = new Color(1f, 1f, 1f, 0f);
	[HideInInspector] public Vector2 localPosition = Vector2.zero;
	[HideInInspector] public float rotation = 0;
}
