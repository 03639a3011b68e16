using UnityEngine;

public class DebugTool : SingletonCustom<DebugTool>
{
	public bool mDebugTool;

	private float mOldTime;
	private int mFrame;
	/// <summary>
	/// FPS is averaged over windows of at least 0.5 s of real time, so Time.timeScale does not
	/// affect it; e.g. 31 frames in 0.52 s shows about 59.6.
	/// </summary>
	private const float INTERVAL = 0.5f;

	/// <summary>
	/// FPS
	/// </summary>
	public tk2dTextMesh mFPS;

	/// <summary>
	/// デバッグテキスト
	/// </summary>
	public tk2dTextMesh mDebugText;

	void Start()
	{
		// デバッグツール表示非表示
		this.gameObject.SetActive(mDebugTool);

		// FPS
		mFPS.gameObject.SetActive(mDebugTool);

		// TextMesh
		mDebugText.gameObject.SetActive(mDebugTool);

		// The first FPS window starts here, so the first reading covers frames since Start rather
		// than since launch.
		mOldTime = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	void Update()
	{
		if (!mDebugTool)
			return;

		// 呼ばれたらフレームを足す
		++mFrame;

		// 現在のタイムから前回のタイム
		float diff = Time.realtimeSinceStartup - mOldTime;

		// 0.5秒以上経過していたら
		if (diff >= INTERVAL)
		{
			// FPSを出す
			mFPS.text = "FPS : " + (mFrame / (float)diff).ToString();

			// 古い時間に現在の時間を入れなおす
			mOldTime = Time.realtimeSinceStartup;
			// フレームを初期化
			mFrame = 0;
		}
	}

	public void SetDebugText(string _text)
	{
		mDebugText.text = _text;
	}
}
