using UnityEngine;

/// <summary>
/// 拡縮 (enabled while the object should draw the eye)
/// </summary>
public class ObjectStress : MonoBehaviour
{
	[SerializeField, Header("拡縮幅")]
	private float STRESS_SCALE = 0.05f;

	[SerializeField, Header("周期")]
	private float CYCLE_TIME = 1f;

	private Vector3 baseScale;

	private bool isInit = false;

	private float time = 0f;

	void Init()
	{
		// Taken on first use, so an object that starts inactive still keeps its own scale.
		if (!isInit)
		{
			baseScale = transform.localScale;
			isInit = true;
		}
	}

	void Update()
	{
		Init();
		time += Time.deltaTime;
		transform.localScale = baseScale * (1f + Mathf.Sin(time / CYCLE_TIME * 360f * Mathf.Deg2Rad) * STRESS_SCALE);
	}

	/// <summary>
	/// Back to the first scale; called before the pulse is disabled.
	/// </summary>
	public void ResetScale()
	{
		Init();
		time = 0f;
		transform.localScale = baseScale;
	}
}
