/*
 * Runs in edit mode as well. When something such as an animation changes the sprite's color or
 * scale, the sprite is rebuilt. For text, the public textColor and textScale are pushed into the
 * text mesh and committed whenever they differ. Start seeds the cached values so neither happens
 * on the first frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour {
	
	private tk2dBaseSprite sprite;
	private tk2dTextMesh textMesh;
	
	private Color color = Color.white;
	private Vector3 scale = Vector3.one;

	public Color textColor = Color.white;
	public Vector3 textScale = Vector3.one;

	void Start() {
		sprite = GetComponent<tk2dBaseSprite>();
		textMesh = GetComponent<tk2dTextMesh>();
		if (sprite != null) {
			color = sprite.color;
			scale = sprite.scale;
		}
		if (textMesh != null) {
			textColor = textMesh.color;
			textScale = textMesh.scale;
		}
	}

	void LateUpdate() {
		DoUpdate();
	}

	void DoUpdate() {
		if (sprite != null) {
			// For the sprite, the sprite itself is the source and is only rebuilt after a change.
			if (sprite.color != color || sprite.scale != scale) {
				color = sprite.color;
				scale = sprite.scale;
				sprite.Build();
			}
		}
		if (textMesh != null) {
			// For text, the public fields are the source, so any outside change to the mesh is
			// overwritten here.
			if (textMesh.color != textColor || textMesh.scale != textScale) {
				textMesh.color = textColor;
				textMesh.scale = textScale;
				textMesh.Commit();
			}
		}
	}
}
