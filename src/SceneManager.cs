using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scene switcher inside Scene_Main. Each SceneType is a layer built fresh from its
/// prefab on every entry. Screens and dialogs stack their close callbacks here: the top one is the
/// active layer and gets the back key.
/// </summary>
public class SceneManager : SingletonCustom<SceneManager>
{
    public enum SceneType
    {
        TITLE,
        CHALLENGE,
        MAIN_GAME,
        MINI_GAME,
        STAGE_SELECT,
        ROOM_MATCH,
        ONLINE_BATTLE,
        CHALLENGE_SELECT,
        GAME_SELECT,
        BALL_SELECT,
        GACHA,
        TUTORIAL,
        REAL_TIME_GAME,
    }

    public enum LayerCloseType
    {
        NORMAL,         // back key
        CHANGE_SCENE,   // the scene is being left; the layer closes without CloseComplete
    }

    public delegate void LayerClose(LayerCloseType _closeType);

    private const float FADE_TIME = 0.3f;

    [SerializeField, Header("シーンのレイヤー(SceneType順)")]
    private GameObject[] layerPrefab = new GameObject[0];

    [SerializeField, Header("フェード画像")]
    private tk2dSprite spFade = null;

    private List<LayerClose> layerList = new List<LayerClose>();

    private SceneType nowScene = SceneType.TITLE;

    private SceneType prevScene = SceneType.TITLE;

    private GameObject nowLayer;

    // Also true from the start until TITLE is open.
    private bool isFade = true;

    void Start()
    {
        StartCoroutine(_ChangeScene(SceneType.TITLE, 0.0f, false));
    }

    void Update()
    {
        // The back key acts as a tap on the top layer's close; that layer pops itself with
        // CloseComplete once it has closed.
        if (Input.GetKeyDown(KeyCode.Escape) && !isFade && layerList.Count > 0)
        {
            GetNowLayerCloseCallBack()(LayerCloseType.NORMAL);
        }
    }

    /// <summary>
    /// Fades out, closes every layer, builds the scene's layer and fades in. Ignored while a scene
    /// change is running. _isLoading is always false in the scripts and changes nothing; _delay
    /// waits before the fade.
    /// </summary>
    public void NextScene(SceneType _scene, LoadingManager.FADE_TYPE _fadeType = LoadingManager.FADE_TYPE.OUT, bool _isLoading = false, float _delay = 0.0f)
    {
        if (isFade)
        {
            return;
        }

        isFade = true;
        StartCoroutine(_ChangeScene(_scene, _delay, true));
    }

    private IEnumerator _ChangeScene(SceneType _scene, float _delay, bool _isFadeOut)
    {
        if (_delay > 0.0f)
        {
            yield return new WaitForSeconds(_delay);
        }

        if (_isFadeOut)
        {
            for (float time = 0.0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
            {
                SetFadeAlpha(time / FADE_TIME);
                yield return null;
            }
            SetFadeAlpha(1.0f);
        }

        // Popped before the call, so a layer's guard (IsActive) skips CloseComplete; a layer that
        // opens another one here (a dialog) has that one closed too.
        while (layerList.Count > 0)
        {
            LayerClose close = layerList[layerList.Count - 1];
            layerList.RemoveAt(layerList.Count - 1);
            close(LayerCloseType.CHANGE_SCENE);
        }

        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);

        if (_isFadeOut)
        {
            prevScene = nowScene;
        }
        nowScene = _scene;

        if (nowLayer != null)
        {
            Destroy(nowLayer);

            // One frame, so the old layer's managers are gone before the new ones look them up.
            yield return null;
        }

        GameObject prefab = (int)_scene < layerPrefab.Length ? layerPrefab[(int)_scene] : null;

        if (prefab != null)
        {
            nowLayer = Instantiate(prefab, transform);
            nowLayer.SetActive(true);
        }
        else
        {
            Debug.LogWarning("SceneManager: no layer for " + _scene);
        }

        for (float time = 0.0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
        {
            SetFadeAlpha(1.0f - time / FADE_TIME);
            yield return null;
        }
        SetFadeAlpha(0.0f);

        isFade = false;
    }

    private void SetFadeAlpha(float _alpha)
    {
        if (spFade != null)
        {
            Color color = spFade.color;
            color.a = _alpha;
            spFade.color = color;
        }
    }

    public bool CheckNowScene(SceneType _scene)
    {
        return nowScene == _scene;
    }

    public bool CheckPrevScene(SceneType _scene)
    {
        return prevScene == _scene;
    }

    public SceneType GetNowScene()
    {
        return nowScene;
    }

    public bool GetFadeFlg()
    {
        return isFade;
    }

    public void AddNowLayerCloseCallBack(LayerClose _callBack)
    {
        layerList.Add(_callBack);
    }

    public LayerClose GetNowLayerCloseCallBack()
    {
        return layerList.Count > 0 ? layerList[layerList.Count - 1] : null;
    }

    /// <summary>
    /// The top layer has closed.
    /// </summary>
    public void CloseComplete()
    {
        if (layerList.Count > 0)
        {
            layerList.RemoveAt(layerList.Count - 1);
        }
    }
}
