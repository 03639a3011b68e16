/*
 * Fades the alpha of a tk2dSprite on the same object, or of a tk2dSlicedSprite when there is no
 * plain sprite. FadeOut and FadeIn set a starting alpha and a signed speed per second. Update then
 * steps the alpha each frame until it reaches 0 or 1. SetAlpha sets the alpha at once but does not
 * stop a running fade.
 */
using UnityEngine;

public class SpriteColorSetter : MonoBehaviour {
	private tk2dSprite targetSprite;
	private tk2dSlicedSprite targetSpriteSliced;
	private float alpha;
	private float speed;
	private bool isFading;
	public void SetAlpha(float _alpha){
		// Out-of-range values are clamped first, so 1.5 gives full opacity.
		_alpha = Mathf.Clamp(_alpha, 0.0f, 1.0f);
		
		if(this.targetSprite != null) {
			this.targetSprite.color = new Color(this.targetSprite.color.r, this.targetSprite.color.g, this.targetSprite.color.b, _alpha);
		}
		if(this.targetSpriteSliced != null) {
			this.targetSpriteSliced.color = new Color(this.targetSpriteSliced.color.r, this.targetSpriteSliced.color.g, this.targetSpriteSliced.color.b, _alpha);
		}
	}

	/// <summary>
	/// フェードアウト
	/// </summary>
	public void FadeOut(float _speed = -2.0f) {
		// Does nothing if Awake found neither sprite type.
		if(this.targetSprite == null && this.targetSpriteSliced == null) {
			return;
		}
		// A fade always restarts from its full starting value, so the default speed of -2 reaches
		// zero in half a second.
		this.alpha = 1.0f;
		this.speed = _speed;
		this.isFading = true;
		
		if(this.targetSprite != null) {
			this.targetSprite.color = new Color(this.targetSprite.color.r, this.targetSprite.color.g, this.targetSprite.color.b, this.alpha);
		}

		if(this.targetSpriteSliced != null) {
			this.targetSpriteSliced.color = new Color(this.targetSpriteSliced.color.r, this.targetSpriteSliced.color.g, this.targetSpriteSliced.color.b, this.alpha);
		}
	}

	/// <summary>
	/// フェードイン
	/// </summary>
	public void FadeIn(float _speed = 2.0f) {
		if(this.targetSprite == null && this.targetSpriteSliced == null) {
			return;
		}
		this.alpha = 0.0f;
		this.speed = _speed;
		this.isFading = true;
		
		if(this.targetSprite != null) {
			this.targetSprite.color = new Color(this.targetSprite.color.r, this.targetSprite.color.g, this.targetSprite.color.b, this.alpha);
		}

		if(this.targetSpriteSliced != null) {
			this.targetSpriteSliced.color = new Color(this.targetSpriteSliced.color.r, this.targetSpriteSliced.color.g, this.targetSpriteSliced.color.b, this.alpha);
		}
	}

	void Update() {
		if(this.isFading) {
			// Alpha moves by speed times the frame time and is then clamped; for example, speed 2
			// at 0.016 s per frame adds 0.032.
			this.alpha = Mathf.Clamp(this.alpha + (this.speed * Time.deltaTime), 0.0f, 1.0f);
			
			if(this.targetSprite != null) {
				this.targetSprite.color = new Color(this.targetSprite.color.r, this.targetSprite.color.g, this.targetSprite.color.b, this.alpha);
			}

			if(this.targetSpriteSliced != null) {
				this.targetSpriteSliced.color = new Color(this.targetSpriteSliced.color.r, this.targetSpriteSliced.color.g, this.targetSpriteSliced.color.b, this.alpha);
			}

			// Clamping makes the end values exact, so these equality checks are what end the fade.
			if(this.alpha == 0.0f || this.alpha == 1.0f) {
				this.isFading = false;
			}
		}
	}

	void Awake() {
		this.targetSprite = this.GetComponent<tk2dSprite>();

		// The sliced sprite is looked up only when there is no plain tk2dSprite, so at most one
		// target is ever set.
		if(this.targetSprite == null) {
			this.targetSpriteSliced = this.GetComponent<tk2dSlicedSprite>();
		}
	}
}
