/*
 * The scenes before play: Intro (consent, permission, title), Story (four pictures), Select (the
 * two warriors) and Tutorial. Each builder creates the real components with their inspector values,
 * binds the buttons and registers the animation events. Load.LoadStart moves from one to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Builds each scene's objects from code and registers the builders by scene name.
    /// </summary>
    static class Scenes
    {
        /// <summary>
        /// Fifteen language names. Intro hands them to SetLanguage by name, in this order.
        /// </summary>
        static readonly string[] _languages =
        {
            "English", "Korean", "French", "German", "Indonesian", "Italian", "Japanese", "Portuguese",
            "Russian", "Spanish", "Turkish", "Chinese (Simplified)", "Chinese (Traditional)", "Thai", "Vietnamese"
        };

        /// <summary>
        /// Play's builder is PlayScene.Build; the other four builders are in this class.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Intro", Intro);
            Engine.RegisterScene("Story", Story);
            Engine.RegisterScene("Select", Select);
            Engine.RegisterScene("Tutorial", Tutorial);
            Engine.RegisterScene("Play", PlayScene.Build);
        }

        /// <summary>The loading bar and Load component every scene uses to open the next one.</summary>
        public static Load Loading(Transform root)
        {
            // The loader sits on its own object. Its loading panel starts hidden and holds the
            // slider and the loading text.
            Load load = Obj("Loader", root).AddComponent<Load>();
            load._loading = Ui("Loading", root, false);
            load._slider = Ui("LoadingBar", load._loading.transform).AddComponent<Slider>();
            Text("LoadingText", load._loading.transform, "Loading...");
            return load;
        }

        public static Transform Fx(Transform root)
        {
            return Obj("Fx", root).transform;
        }

        static void Intro()
        {
            Transform root = Obj("Intro", null).transform;
            Transform canvas = Ui("Canvas", root).transform;
            Transform fx = Fx(root);
            IntroManager intro = Obj("IntroManager", root).AddComponent<IntroManager>();
            intro._load = Loading(root);
            intro._btn = Sound("BtnSound", fx);
            // One SetLanguage is created per entry of _languages, each a child of the
            // IntroManager.
            intro._setLanguage = Many(_languages.Length, i =>
            {
                I2.Loc.SetLanguage s = Obj("Language" + i, intro.transform).AddComponent<I2.Loc.SetLanguage>();
                s.language = _languages[i];
                return s;
            });

            // The title animation starts once the checks pass; at its end the Play button shows.
            intro._titleImageAni = Ui("Title", canvas).AddComponent<Animator>();
            // The Animator is disabled so it does not start by itself. AniSuccess is hooked at
            // time 1 on the clip with an empty name.
            intro._titleImageAni.enabled = false;
            AniEvent titleEvent = intro._titleImageAni.gameObject.AddComponent<AniEvent>();
            titleEvent._introManager = intro;
            intro._titleImageAni.On("", 1f, titleEvent, "AniSuccess");
            Text("TitleText", intro._titleImageAni.transform, "Merge and fight");
            // The caution text shows at start, and the Play button stays hidden.
            intro._caution = Text("Caution", canvas, "Checking...").gameObject;
            intro._startBtn = Button("PlayBtn", canvas, intro, "ClickPlayBtn").gameObject;
            intro._startBtn.SetActive(false);

            // The consent popup has read and agree buttons, two hidden agree marks and an OK
            // button.
            intro._gDRPPopUp = Popup("GDRPPopUp", canvas);
            Transform gdrp = intro._gDRPPopUp.transform;
            Text("GDRPText", gdrp, "We use your data to run the game.");
            Button("ReadBtn", gdrp, intro, "ClickReadBtn");
            Button("AgreeBtn", gdrp, intro, "ClickAgreeBtn");
            intro._gDRPMark = Many(2, i => Ui("AgreeMark" + i, gdrp, false));
            Button("AgreeOKBtn", gdrp, intro, "ClickAgreeOKBtn");

            intro._permissionPopUp = Popup("PermissionPopUp", canvas);
            Text("PermissionText", intro._permissionPopUp.transform, "Storage access is needed to keep your progress.");
            Button("PermissionBtn", intro._permissionPopUp.transform, intro, "RequestPermission");

            // The safe area scales this canvas through a CanvasScaler added to it.
            SafeAreaController safeArea = Obj("SafeArea", root).AddComponent<SafeAreaController>();
            safeArea._cs = new[] { canvas.gameObject.AddComponent<CanvasScaler>() };
            safeArea._introScale = (RectTransform)canvas;

            // The title music plays on until Play opens.
            GameObject music = Obj("IntroMusic", null);
            music.AddComponent<AudioSource>();
            music.AddComponent<DontDestroy>()._sceneName = "Play";
        }

        static void Story()
        {
            Transform root = Obj("Story", null).transform;
            // Inside this class, Story names the builder method, so global:: is needed to reach
            // the Story component type.
            global::Story story = Obj("StoryManager", root).AddComponent<global::Story>();
            story._load = Loading(root);
            // _loading is the same panel that Loading created.
            story._loading = story._load._loading;
            StoryCutScene(story, root);
        }

        /// <summary>The cut scene, also used by Play's options to replay the story.</summary>
        public static void StoryCutScene(global::Story story, Transform canvas)
        {
            // The cut scene starts hidden. Of the four pictures only the first is active, and the
            // Next button stays hidden until ShowClickNextBtn fires at time 1 of "Story".
            story._cutScene = Ui("CutScene", canvas, false);
            story._storyImage = Many(4, i => Text("StoryImage" + i, story._cutScene.transform, "Story picture " + (i + 1), i == 0).gameObject);
            story._nextBtn = Button("NextBtn", story._cutScene.transform, story, "ClickNextBtn").gameObject;
            story._nextBtn.SetActive(false);
            story._storyMusic = Obj("StoryMusic", canvas, false);
            story._ani = story._cutScene.AddComponent<Animator>();
            AniEvent aniEvent = story._cutScene.AddComponent<AniEvent>();
            aniEvent._nextBtn = story._nextBtn;
            story._ani.On("Story", 1f, aniEvent, "ShowClickNextBtn");
        }

        static void Select()
        {
            Transform root = Obj("Select", null).transform;
            Transform canvas = Ui("Canvas", root).transform;
            Transform fx = Fx(root);
            SelectManager select = Obj("SelectManager", root).AddComponent<SelectManager>();
            select._load = Loading(root);
            select._btn = Sound("BtnSound", fx);
            select._boom = Sound("BoomSound", fx);
            // Knight shows first and Amazon is hidden. The left arrow starts hidden, and both
            // arrows call ClickBtn.
            select._warrior = Many(2, i => Text("Warrior" + i, canvas, i == 0 ? "Knight" : "Amazon", i == 0).gameObject);
            select._rightBtn = Button("RightBtn", canvas, select, "ClickBtn").gameObject;
            select._leftBtn = Button("LeftBtn", canvas, select, "ClickBtn").gameObject;
            select._leftBtn.SetActive(false);
            select._playBtn = Button("PlayBtn", canvas, select, "ClickPlayBtn").gameObject;
            select._smokeAni = Ui("Smoke", canvas, false).AddComponent<Animator>();
            // On the Smoke clip, AniEndEvent fires at 0.3 and SmokeEnd at 0.6.
            select._smokeAni.On("Smoke", 0.3f, select, "AniEndEvent").On("Smoke", 0.6f, select, "SmokeEnd");

            SafeAreaController safeArea = Obj("SafeArea", root).AddComponent<SafeAreaController>();
            safeArea._cs = new[] { canvas.gameObject.AddComponent<CanvasScaler>() };
            // Besides the canvas scaler, the safe area also gets the two warrior objects.
            safeArea._warrior = select._warrior;
        }

        static void Tutorial()
        {
            Transform root = Obj("Tutorial", null).transform;
            // The tutorial has one text and a Next button that calls ClickNext.
            Tuto tuto = Obj("TutoManager", root).AddComponent<Tuto>();
            tuto._load = Loading(root);
            tuto._btn = Sound("BtnSound", Fx(root));
            Text("TutorialText", root, "Make equipment on the anvil, drag equal tiers together to merge them.");
            Button("NextBtn", root, tuto, "ClickNext");
        }
    }
}
