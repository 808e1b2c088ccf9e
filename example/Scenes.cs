/*
 * Builds the game's scenes from code. Register gives Player one builder per scene name and one
 * prefab under a resource path. Each builder creates objects, fills the components' public fields
 * and hooks each button's click to its handler. BuildCube makes the 26 pieces and records, on each
 * piece, which local axis points to the yellow, red and green sides. It gives each outward colour
 * a sticker quad with a flat collider. All stickers of one colour share a cached Material named
 * after it, and hidden ones use HideMaterial, which is what Host.Look compares and prints.
 */
using System;
using System.Collections.Generic;
using Torvavex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes in code, as Unity would load them from its scene files, with
/// every inspector field that the components use. Yellow is on top, red toward the camera (-Z) and
/// green on the right (+X).
/// </summary>
public static class Scenes
{
    /// <summary>The material of a sticker whose colour is hidden.</summary>
    public static readonly Material HideMaterial = new Material { name = "Hide" };
    /// <summary>
    /// Static, so it outlives each scene build: cubes built later reuse the same Material per
    /// colour. Each name is the enum name, so Look prints Y, W, R, O, G or B as a sticker's first
    /// letter.
    /// </summary>
    static readonly Dictionary<RubikColor, Material> colorMaterials = new Dictionary<RubikColor, Material>();

    public static void Register()
    {
        Player.RegisterScene("Main", BuildMain);
        Player.RegisterScene("AlgorithmsList", BuildAlgorithmsList);
        Player.RegisterScene("Algorithms", BuildAlgorithms);
        // Built once here and shared. The path must match the string BuildAlgorithmsList passes to
        // Resources.Load, which returns a registered prefab before it looks for files.
        Player.RegisterPrefab("DefaultTheme/Prefabs/AlgorithmsListItem", BuildListItem());
    }

    static void BuildMain()
    {
        BuildCamera();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var main = new GameObject("MainController").AddComponent<MainController>();
        main.rootCanvas = canvas.GetComponent<Canvas>();
        main.rubikCube = BuildCube();
        main.levelText = AddText(canvas, "Level");
        main.stepLeftText = AddText(canvas, "StepLeft");
        // Quit is in all three groups and Undo in two, so button names repeat; Host.Click's count
        // picks among the same-named buttons it finds.
        main.splashButtonGroup = AddGroup(canvas, "SplashButtons", ("Challenge", main.OnChallengeButtonClick),
            ("Practice", main.OnPracticeButtonClick), ("Learn", main.Learn), ("Quit", main.OnQuitButtonClick), ("Test", main.TestButtonClick));
        main.gameButtonGroup = AddGroup(canvas, "GameButtons", ("Undo", main.OnUndoButtonClick), ("Quit", main.OnQuitButtonClick));
        main.practiceButtonGroup = AddGroup(canvas, "PracticeButtons", ("Upset", main.OnUpsetButtonClick),
            ("Reset", main.OnResetButtonClick), ("Undo", main.OnUndoButtonClick), ("Quit", main.OnQuitButtonClick));

        var audio = new GameObject("AudioController").AddComponent<AudioController>();
        audio.PlayBackGroundMusic = new GameObject("Music").AddComponent<AudioSource>();
        audio.ButtonClick = new GameObject("ButtonClick").AddComponent<AudioSource>();
        audio.RotateCube = new GameObject("RotateCube").AddComponent<AudioSource>();
        foreach (var source in new[] { audio.PlayBackGroundMusic, audio.ButtonClick, audio.RotateCube })
        {
            source.transform.parent = audio.transform;
        }
        new GameObject("AdsController").AddComponent<AdsController>();

        var sounds = new GameObject("ButtonSounds").AddComponent<ButtonSounds>();
        sounds.SoundOn = new Sprite { name = "SoundOn" };
        sounds.SoundOff = new Sprite { name = "SoundOff" };
        sounds.MusicdOn = new Sprite { name = "MusicOn" };
        sounds.MusicOff = new Sprite { name = "MusicOff" };
        // ButtonSounds gets the Image on each of the Sound and Music buttons, and Look prints that
        // image's sprite name. Another object is also named Music, for the AudioSource, but Click
        // searches only Button components, so the names don't clash.
        sounds.SoundBtn = AddButton(canvas, "Sound", sounds.OnSoundClick).gameObject.AddComponent<Image>();
        sounds.MusicdBtn = AddButton(canvas, "Music", sounds.OnMusicClick).gameObject.AddComponent<Image>();
    }

    static void BuildAlgorithmsList()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var list = new GameObject("AlgorithmsListController").AddComponent<AlgorithmsListController>();
        list.ignoreItemMaterial = HideMaterial;
        list.itemPrefabs = Resources.Load<GameObject>("DefaultTheme/Prefabs/AlgorithmsListItem").GetComponent<AlgorithmsListItem>();
        // AddTab makes a Button whose Text shows the tab's name; the controller keeps the Text.
        list.f2lText = AddTab(canvas, "F2L", list.OnF2LTextClick);
        list.ollText = AddTab(canvas, "OLL", list.OnOLLTextClick);
        list.pllText = AddTab(canvas, "PLL", list.OnPLLTextClick);
        // The out argument fills the controller's container field with the view's Content child.
        list.f2lScrollView = AddScrollView(canvas, "F2LScrollView", out list.f2lContainer);
        list.ollScrollView = AddScrollView(canvas, "OLLScrollView", out list.ollContainer);
        list.pllScrollView = AddScrollView(canvas, "PLLScrollView", out list.pllContainer);
        AddButton(canvas, "Back", list.OnBackClick);
    }

    static void BuildAlgorithms()
    {
        BuildCamera();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var controller = new GameObject("AlgorithmsController").AddComponent<AlgorithmsController>();
        controller.rubikCube = BuildCube();
        // F is the face toward the camera, so that R is on the right and U on top.
        controller.FFace = AxisName.R_Z;
        controller.previousButton = AddButton(canvas, "Previous", controller.OnPreviousClick);
        controller.nextButton = AddButton(canvas, "Next", controller.OnNextClick);
        AddButton(canvas, "Back", controller.OnBackClick);
    }

    /// <summary>Looks down at the cube from above, front and right, so U, F and R show.</summary>
    static void BuildCamera()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>().transform;
        // This pitches the camera 25° down and turns it -30°. Moving it back 6 units along its own
        // view line keeps the origin in front of it. Its forward is about (-0.45, -0.42, 0.79),
        // which puts it near (2.7, 2.5, -4.7): above, in front and to the right.
        camera.rotation = Quaternion.Euler(25, -30, 0);
        camera.position = camera.rotation * new Vector3(0, 0, -6);
    }

    /// <summary>
    /// 26 pieces at whole-number places; centres face outward along their forward. Each piece has
    /// one sticker "Quad" per colour on its outer faces, with a flat collider.
    /// </summary>
    public static RubikCube BuildCube()
    {
        var cube = new GameObject("RubikCube").AddComponent<RubikCube>();
        cube.hideCubeQuadMaterial = HideMaterial;
        cube.gameObject.AddComponent<RotateByFinger>().touchArea = RotateByFinger.TouchArea.OutObject;
        for (int x = -1; x <= 1; x++)
        for (int y = -1; y <= 1; y++)
        for (int z = -1; z <= 1; z++)
        {
            var place = new Vector3(x, y, z);
            // Counts the nonzero coordinates. 0 is the hidden core and is skipped, 1 is a centre,
            // 2 an edge and 3 a corner; (1, 0, -1) gives 2.
            int outerFaces = Math.Abs(x) + Math.Abs(y) + Math.Abs(z);
            if (outerFaces == 0)
            {
                continue;
            }
            var item = new GameObject("Item").AddComponent<RubikCubeItem>();
            item.transform.parent = cube.transform;
            item.transform.localPosition = place;
            if (outerFaces == 1)
            {
                // Only centres are turned, so that forward points outward. At x = 1, Euler(0, 90,
                // 0) gives forward (1, 0, 0); at y = 1, Euler(-90, 0, 0) gives forward up; at z =
                // -1, a 180° turn gives (0, 0, -1). Edges and corners keep the identity rotation.
                item.transform.localRotation = Quaternion.Euler(-90 * y, 90 * x + (z < 0 ? 180 : 0), 0);
            }
            // An unturned piece gets Y, R_Z and X. The centre at x = 1, turned 90°, has its right
            // pointing to -Z, so it gets Y, X and Z.
            item.yellowFace = AxisToward(item.transform, Vector3.up);
            item.redFace = AxisToward(item.transform, new Vector3(0, 0, -1));
            item.greenFace = AxisToward(item.transform, new Vector3(1, 0, 0));
            foreach (RubikColor color in Utils.GetRubikCubeColorList())
            {
                Vector3 side = item.GetColorFace(color);
                // Place coordinates are -1, 0 or 1, so a unit axis as side scores 1 only when it
                // points the same way as an outward coordinate; 0.5 separates that from 0 and -1.
                // For corner (1, 1, -1), up scores 1 and down scores -1.
                if (Vector3.Dot(side, place) > 0.5f)
                {
                    item.colorFace.Add(color);
                    var quad = new GameObject("Quad", typeof(MeshRenderer), typeof(BoxCollider));
                    quad.transform.parent = item.transform;
                    // This is set as a world position, half a unit out on that face: corner (1, 1,
                    // -1) with side up gives (1, 1.5, -1).
                    quad.transform.position = place + side * 0.5f;
                    // The collider has zero depth along the face normal and 1 across the face:
                    // side (0, 1, 0) gives (1, 0, 1), a flat square that Look's raycasts can hit.
                    quad.GetComponent<BoxCollider>().size = new Vector3(1 - Mathf.Abs(side.x), 1 - Mathf.Abs(side.y), 1 - Mathf.Abs(side.z));
                    if (!colorMaterials.ContainsKey(color))
                    {
                        colorMaterials[color] = new Material { name = color.ToString() };
                    }
                    quad.GetComponent<MeshRenderer>().material = colorMaterials[color];
                    // Looks up the public field named after the colour, such as yellowQuad for
                    // Yellow. RubikCubeItem needs such a field for every RubikColor; otherwise
                    // GetField returns null and SetValue throws.
                    typeof(RubikCubeItem).GetField(color.ToString().ToLower() + "Quad").SetValue(item, quad.GetComponent<MeshRenderer>());
                }
            }
            (outerFaces == 1 ? cube.centerCubeItems : outerFaces == 2 ? cube.edgeCubeItems : cube.cornerCubeItems).Add(item);
        }
        return cube;
    }

    static AxisName AxisToward(Transform transform, Vector3 direction)
    {
        foreach (AxisName axis in Enum.GetValues(typeof(AxisName)))
        {
            // The first axis within 1° of the direction wins, which allows for float error after
            // quarter turns. If no axis is that close, the method throws.
            if (Vector3.Angle(Utils.GetAxisByName(transform, axis), direction) < 1)
            {
                return axis;
            }
        }
        throw new ArgumentException("no axis toward " + direction);
    }

    static GameObject BuildListItem()
    {
        // Button, Image and Text all sit on the one object, so the item's three fields point to
        // components of the same object.
        var prefab = new GameObject("Item", typeof(RectTransform));
        var item = prefab.AddComponent<AlgorithmsListItem>();
        item.button = prefab.AddComponent<Button>();
        item.image = prefab.AddComponent<Image>();
        item.text = prefab.AddComponent<Text>();
        return prefab;
    }

    static Text AddText(Transform parent, string name)
    {
        var text = new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
        text.transform.SetParent(parent, false);
        return text;
    }

    static Button AddButton(Transform parent, string name, UnityAction onClick)
    {
        var button = new GameObject(name, typeof(RectTransform)).AddComponent<Button>();
        button.transform.SetParent(parent, false);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text AddTab(Transform parent, string name, UnityAction onClick)
    {
        var text = AddButton(parent, name, onClick).gameObject.AddComponent<Text>();
        text.text = name;
        return text;
    }

    static GameObject AddGroup(Transform parent, string name, params (string name, UnityAction onClick)[] buttons)
    {
        var group = new GameObject(name, typeof(RectTransform));
        group.transform.SetParent(parent, false);
        foreach (var (buttonName, onClick) in buttons)
        {
            AddButton(group.transform, buttonName, onClick);
        }
        return group;
    }

    static GameObject AddScrollView(Transform parent, string name, out RectTransform container)
    {
        var view = new GameObject(name, typeof(RectTransform));
        view.transform.SetParent(parent, false);
        // Made with a RectTransform from the start so that its transform can be cast; this child
        // is what the out parameter returns.
        container = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        container.SetParent(view.transform, false);
        return view;
    }
}
