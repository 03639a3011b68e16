/*
 * Captures the rendered frame into a texture, saves it as PNG or JPEG into a platform-chosen
 * folder followed by an Android media scan, shows the capture in an animated popup and shares an
 * image path. Initialize picks saveDir and must run before Shot, which names the file and starts
 * an end-of-frame capture coroutine. The tex field links them: Shot stores the caller's texture
 * there, the coroutine fills it, and Open builds the sprite from it.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class GachaScreenShot : MonoBehaviour
{
	public Scene_Gacha sceneGacha;

	public GameObject backFrame;
	public GameObject backFade;

	[SerializeField]
	[Header("カウント")]
	public int count = 0;
	bool initFlg = false;

	[SerializeField]
	[Header("スプライト")]
	public SpriteRenderer screenShotSprite;
	Texture2D tex;
	private string path;

	#region 変数
	[SerializeField]
	[Header("保存先:Android")]
	public string saveDir_Android = "../../../../DCIM/Camera/";

	[SerializeField]
	[Header("保存先:iOS")]
	public string saveDir_iOS = string.Empty;

	[SerializeField]
	[Header("保存先:Editor")]
	public string saveDir_Editor = "/Users/devuser/Desktop";

	private string saveDir = string.Empty;

	[SerializeField]
	[Header("保存名")]
	public string saveName = "img_";

	[SerializeField]
	[Header("タイムスタンプ")]
	public string timeStampFormat = "yyyy_MM_dd_HH_mm_ss";

	public string timeStamp = string.Empty;

	[SerializeField]
	[Header("画像の縦幅")]
	public float ImageHeight = 480.0f;

	#endregion
	// Start
	void Start ()
	{
		tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		Initialize();

		backFrame.transform.localScale = new Vector3(0,0,1);
		backFade.transform.localPosition = new Vector3(0,-1000f,1);
		backFade.SetActive(false);
	}

	public void Initialize()
	{
		if( initFlg == false )
		{
			count = 0;
			timeStamp = DateTime.Now.ToString( timeStampFormat );
			// Android uses the external DCIM/Camera folder, iOS the persistent data path and the
			// Editor the inspector value; on any other platform saveDir keeps its previous value.
			if( Application.platform == RuntimePlatform.Android )
			{
				saveDir = GetExternalStorageDir();
			}
			else if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				saveDir = Application.persistentDataPath;
			}
			else if(Application.isEditor)
			{
				saveDir = saveDir_Editor;
			}
		}
	}

	public string Shot(ref Texture2D tex,string ImageFormat = "PNG")
	{
		// Normalises JPG to JPEG so later checks compare one spelling; any other value is treated
		// as PNG.
		if(ImageFormat == "JPG"){
			ImageFormat = "JPEG";
		}
		string path = System.IO.Path.Combine( saveDir, GetNextName(ImageFormat) );//フルパスを作る

		this.tex = tex;
		// The file is written later, at the end of the frame, so the returned path may not exist
		// yet; if saveDir is missing, only the texture is captured.
		StartCoroutine(CaptureScreen_GetTexture( path, Directory.Exists(saveDir),ImageFormat ));//保存
		return path;
	}

	//テクスチャの取得
	public IEnumerator CaptureScreen_GetTexture( string path, bool save = true,string ImageFormat = "PNG")
	{
		//スクリーンショット
		yield return new WaitForEndOfFrame();

		if(tex == null){
			tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		}

		// Reads a rectangle the size of tex from the lower left, so a texture smaller than the
		// screen captures only that corner.
		tex.ReadPixels( new Rect(0, 0, tex.width, tex.height), 0, 0 );
		tex.Apply();

		//保存
		if( save == true )
		{
			//ファイル保存
			Byte[] bytes;
			if(ImageFormat == "JPEG"){
				bytes = tex.EncodeToJPG();
			}
			else{
				bytes = tex.EncodeToPNG();
			}
			System.IO.File.WriteAllBytes ( path, bytes );

			yield return 0;

			bytes = null;

			//メディアスキャン
			ScanMedia (path,ImageFormat);
		}
	}

	public string GetNextName(string ImageFormat = "PNG")
	{
		// With saveName "pic[count]", the first call gives "pic0.png" and the next gives
		// "pic1.png", because count rises after each call.
		string path = saveName.Replace("[time]",timeStamp);
		path = path.Replace("[count]",count.ToString());

		if(ImageFormat == "JPEG"){
			path+=".jpg";
		}
		else{
			path+=".png";
		}

		count++;
		return path;
	}

	public string GetExternalStorageDir()
	{
		string b = saveDir_Android;

		using (AndroidJavaClass aj = new AndroidJavaClass("android.os.Environment"))
		using( AndroidJavaObject a = aj.CallStatic<AndroidJavaObject>("getExternalStorageDirectory") )
		{
			// The inspector default is replaced by the external storage root plus /DCIM/Camera/,
			// created if absent.
			b = a.Call<string>("toString") + "/DCIM/Camera/";
			if(Directory.Exists(b) == false)
			{
				Directory.CreateDirectory(b);
			}
		}

		return b;
	}

	//メディアスキャンを行う
	public void ScanMedia(string path,string ImageFormat = "PNG")
	{
		//MediaScannerConnectionのscanfileメソッドに、保存したパスと、MIMEタイプと、Context(Activity)を渡す
		using( AndroidJavaClass pc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		using( AndroidJavaObject activity = pc.GetStatic<AndroidJavaObject>("currentActivity") )
		using( AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext") )
		using( var scanner = new AndroidJavaClass("android.media.MediaScannerConnection") )
		{
			// scanFile registers the saved file so gallery apps can list it, with a MIME type that
			// matches the encoding.
			if(ImageFormat =="JPEG"){
				scanner.CallStatic( "scanFile", context, new string[]{ path },new string[]{"image/jpeg"}, null );        
			}
			else{
				scanner.CallStatic( "scanFile", context, new string[]{ path },new string[]{"image/png" }, null );        
			}
		}
	}


	//画像パスを登録
	public void SetTexturePath(string _path)
	{
		path = _path;
	}
	public void Open()
	{
		if(screenShotSprite.sprite != null){
			// Destroys the previous capture's sprite so repeated opens do not pile up sprites.
			Destroy(screenShotSprite.sprite);
		}
		if(tex == null){
			Debug.Log("tex == null");
		}
		screenShotSprite.sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(0.5f,0.5f),1f);
		// At 1 pixel per unit the sprite height equals the texture's pixel height; e.g. 480 / 960
		// gives scale 0.5.
		float sc = ImageHeight/screenShotSprite.sprite.rect.height;
		screenShotSprite.transform.localScale = new Vector3(sc,sc,1);

		backFade.transform.localPosition = new Vector3(0,-175,1);
		backFrame.transform.localPosition = new Vector3(0,0,0);

		backFrame.transform.localScale = new Vector3(0,0,1);
		// Cancels any running scale tween, such as Close's shrink, before growing the frame from
		// zero.
		iTween.Stop(backFrame,"scale");

		iTween.ScaleTo(backFrame,iTween.Hash("x",1,"y",1,"islocal",true,"time",0.3f,"easetype",iTween.EaseType.linear));

		backFade.SetActive(true);
	}
	
	public void Close()
	{
		iTween.Stop(backFrame,"scale");
		iTween.ScaleTo(backFrame,iTween.Hash("x",0,"y",0,"time",0.3f,"islocal",true,"easetype",iTween.EaseType.linear));

		backFade.SetActive(false);
	}

	public void ClickSocial()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		// Shares the path given to SetTexturePath, not the path returned by Shot.
		SocialConnector.Share( "新たなクラブペンをゲット！", string.Empty,path);
	}

	public bool isOpen()
	{
		return backFade.activeSelf;
	}
}
