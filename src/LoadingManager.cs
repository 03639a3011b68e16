/// <summary>
/// Loading screen settings of a scene change (SceneManager.NextScene).
/// </summary>
public class LoadingManager
{
    public enum FADE_TYPE
    {
        OUT,    // fade to the fade image, change the scene, fade back in
    }
}
