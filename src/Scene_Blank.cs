/*
 * Starts a full-screen sprite at full opacity and fades its alpha down by 0.025 per frame, about
 * 40 frames. It then waits until the audio manager reports its resources loaded, and loads
 * Scene_Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene_Blank : MonoBehaviour
{
    [SerializeField,Header("フェード画像")]
    private tk2dSprite spFade = null;
    
    public void Start()
    {
        Color bgColor = spFade.color;
        
        bgColor.a     = 1.0f;
        spFade.color  = bgColor;
        
        StartCoroutine(_Splash());
    }
    
    private IEnumerator _Splash()
    {
        yield return new WaitForEndOfFrame();

        float frame = 1.0f;

        while (frame > 0.0f)
        {
            Color bgColor = spFade.color;
            var alpha     = frame;

            bgColor.a     = alpha;
            spFade.color  = bgColor;

            yield return new WaitForEndOfFrame();

            // The loop ends once frame drops to zero or below, so the last alpha written is small
            // but not set to exactly zero.
            frame -= 0.025f;
        }
        
        while(SingletonCustom<AudioManager>.Instance.IsLoadResource == false) {
            yield return new WaitForEndOfFrame();
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_Main");
    }
}
