/*
 * Runs the game without a display from its first scene to the title screen and reports the outcome
 * as an exit code. Main sets up EngineHost with a log echo, a loader for Scene_Main and a prebuilt
 * dialog resource, creates the boot objects, then calls EngineHost.Frame in a loop. After each
 * frame it polls the SceneManager singleton and prints its state whenever that state changes.
 * Private serialized fields of the game scripts are filled through EngineHost.SetField, whose
 * strings name fields of the target classes. Main returns 0 three seconds after TITLE first shows,
 * and 1 once the clock passes 60 seconds.
 */
using System;
using UnityEngine;

// The start: does what the Unity player does and no more. It builds the first scene (Scene_Blank
// with its fade sprite, and the AudioManager), registers what loading "Scene_Main" builds (the
// game's SceneManager with the title layer, the dialog, touch and the other managers the title
// uses), drives the frame loop until the title is up and a few seconds more, and prints what
// happens.
public static class Example
{
    public static int Main()
    {
        EngineHost.Reset();
        EngineHost.Logged += _line => Console.WriteLine("log: " + _line);
        // Only the loader is registered here, so the Scene_Main objects are built when that scene
        // is loaded, not now.
        EngineHost.RegisterScene("Scene_Main", LoadSceneMain);
        // The dialog is built once, up front, and kept under the name the title asks Resources
        // for.
        EngineHost.RegisterResource("RoginBonusDialog", RoginBonusDialog());

        // Scene_Blank.
        Console.WriteLine("scene: Scene_Blank");
        tk2dSprite fade = new GameObject("Fade").AddComponent<tk2dSprite>();
        // spFade is not public, so it is set by its field name rather than assigned directly.
        EngineHost.SetField(new GameObject("Scene_Blank").AddComponent<Scene_Blank>(), "spFade", fade);
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("NiftyNetwork").AddComponent<NiftyNetwork>();

        // An empty string is also what a missing manager yields, so nothing prints until a
        // SceneManager exists.
        string shown = "";
        // A negative value means the title has not been seen yet. For example, if the title shows
        // at 4.20 s, the loop keeps running until Time.time reaches 7.20 s.
        float titleTime = -1.0f;

        while (titleTime < 0.0f || Time.time < titleTime + 3.0f)
        {
            EngineHost.Frame();

            SceneManager manager = SingletonCustom<SceneManager>.Instance;
            // While a fade runs, "changing" is reported instead of the scene, so a change prints
            // the old scene, then changing, then the new scene.
            string now = manager == null ? "" : manager.GetFadeFlg() ? "changing" : manager.GetNowScene().ToString();
            if (now != shown)
            {
                shown = now;
                Console.WriteLine(Time.time.ToString("0.00") + "s scene manager: " + now);
            }

            // Only the first time TITLE appears is kept, so later frames do not push the stop time
            // back.
            if (titleTime < 0.0f && now == "TITLE")
            {
                titleTime = Time.time;
            }

            // This check also runs after the title is up. A title reached at 58 s still returns 1,
            // since 60 s passes before its 3 s wait ends.
            if (Time.time > 60.0f)
            {
                Console.WriteLine("the title did not open");
                return 1;
            }
        }

        Console.WriteLine("title up at " + titleTime.ToString("0.00") + "s; stopped at " + Time.time.ToString("0.00") + "s");
        return 0;
    }

    // What the Scene_Main scene holds.
    private static void LoadSceneMain()
    {
        // The last entry of LoadedScenes is taken as the scene now loading.
        Console.WriteLine(Time.time.ToString("0.00") + "s scene: " + EngineHost.LoadedScenes[EngineHost.LoadedScenes.Count - 1]);

        new GameObject("TouchManager").AddComponent<TouchManager>();
        new GameObject("DM").AddComponent<DM>();
        new GameObject("AdManager").AddComponent<AdManager>();
        new GameObject("HouseAdManager").AddComponent<HouseAdManager>();

        GameObject chara = new GameObject("CharacterManager");
        CharacterManager characterManager = chara.AddComponent<CharacterManager>();
        GameObject charaRoot = Child(chara, "Chara");
        EngineHost.SetField(characterManager, "charaRoot", charaRoot);
        EngineHost.SetField(characterManager, "charaSprite", Sprite<tk2dSpriteController>(charaRoot, "Sprite"));
        EngineHost.SetField(characterManager, "effectObj", Child(charaRoot, "Effect"));
        GameObject word = Child(charaRoot, "Word");
        EngineHost.SetField(characterManager, "wordObj", word);
        EngineHost.SetField(characterManager, "wordText", Child(word, "Text").AddComponent<TextMesh>());

        // The array has one slot per SceneType value, so indexing by any scene is in range; every
        // slot except TITLE stays null.
        GameObject[] layers = new GameObject[Enum.GetValues(typeof(SceneManager.SceneType)).Length];
        layers[(int)SceneManager.SceneType.TITLE] = TitleLayer();

        SceneManager sceneManager = new GameObject("SceneManager").AddComponent<SceneManager>();
        EngineHost.SetField(sceneManager, "layerPrefab", layers);
        EngineHost.SetField(sceneManager, "spFade", new GameObject("Fade").AddComponent<tk2dSprite>());
    }

    // The title layer: Scene_Title and the objects its Start and OnEnable use.
    private static GameObject TitleLayer()
    {
        GameObject root = EngineHost.CreatePrefab("Scene_Title");
        Scene_Title title = root.AddComponent<Scene_Title>();

        // Seven children, Button0 to Button6, fill animButton in order.
        GameObject[] buttons = new GameObject[7];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Child(root, "Button" + i);
        }

        EngineHost.SetField(title, "textHavePoint", Child(root, "HavePoint").AddComponent<TextMesh>());
        EngineHost.SetField(title, "animButton", buttons);
        EngineHost.SetField(title, "charaAnchor", Child(root, "CharaAnchor").transform);
        EngineHost.SetField(title, "logoObj", Child(root, "Logo"));
        EngineHost.SetField(title, "racketObj", Child(root, "Racket"));
        EngineHost.SetField(title, "ballObj", Child(root, "Ball"));
        EngineHost.SetField(title, "schoolSeriesButton", Child(root, "SchoolSeries"));
        EngineHost.SetField(title, "schoolSeriesCheck", Sprite<tk2dSpriteController>(root, "SchoolSeriesCheck"));
        EngineHost.SetField(title, "recommendAppIcon", Sprite<tk2dButtonController>(root, "RecommendAppIcon"));
        EngineHost.SetField(title, "recommendAppText", Sprite<tk2dSpriteController>(root, "RecommendAppText"));
        EngineHost.SetField(title, "gachaPlayMark", Child(root, "GachaMark"));
        EngineHost.SetField(title, "miniGamePlayMark", Child(root, "MiniGameMark"));
        return root;
    }

    // The login bonus dialog the title loads from Resources.
    private static GameObject RoginBonusDialog()
    {
        GameObject root = EngineHost.CreatePrefab("RoginBonusDialog");
        RoginBonus bonus = root.AddComponent<RoginBonus>();
        GameObject dialog = Child(root, "Dialog");
        // The dialog part starts inactive, and RoginBonus gets the reference.
        dialog.SetActive(false);
        EngineHost.SetField(bonus, "dialogObj", dialog);
        EngineHost.SetField(bonus, "pointText", Child(dialog, "Point").AddComponent<TextMesh>());
        return root;
    }

    private static GameObject Child(GameObject _parent, string _name)
    {
        GameObject obj = new GameObject(_name);
        // Passing false keeps the child's default local position, rotation and scale instead of
        // preserving a world pose.
        obj.transform.SetParent(_parent.transform, false);
        return obj;
    }

    private static T Sprite<T>(GameObject _parent, string _name) where T : Component
    {
        GameObject obj = Child(_parent, _name);
        // The tk2dSprite goes on first, before the controller component T is added to the same
        // object.
        obj.AddComponent<tk2dSprite>();
        return obj.AddComponent<T>();
    }
}
