/*
 * Shows three tabbed lists of cube-solving move sequences, each row paired with a picture, and
 * opens a separate scene for the sequence the user picks. The constructor fills three string
 * lists. Awake turns each entry into a list row in the matching container, restores the saved
 * scroll positions and tab, and selects a tab. Clicking a row saves the scroll positions and hands
 * the sequence and a per-piece setup callback to static members of AlgorithmsController before
 * loading the scene. Because the saved positions and tab are static fields, returning to this
 * scene reopens the same tab at the same offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AlgorithmsListController : MonoBehaviour
{

    /// <summary>
    /// Material passed to ShowColor in the per-piece callbacks that OnAlgorithmsClick builds.
    /// </summary>
    public Material ignoreItemMaterial;

    public GameObject f2lScrollView;
    public GameObject ollScrollView;
    public GameObject pllScrollView;

    public RectTransform f2lContainer;
    public RectTransform ollContainer;
    public RectTransform pllContainer;

    /// <summary>
    /// Tab labels: the selected tab's label uses highLightText and the other two are set to black.
    /// </summary>
    public Text f2lText, ollText, pllText;

    public Color highLightText = Color.red;

    /// <summary>
    /// Prefab cloned once per sequence; each clone becomes one row.
    /// </summary>
    public AlgorithmsListItem itemPrefabs;

    /// <summary>
    /// Each list is in the same order as its pictures. Entry i is paired with picture i in LoadF2L
    /// and LoadOLL, and with file i+1 in LoadPLL.
    /// </summary>
    private List<string> f2lAlgorithms;
    private List<string> ollAlgorithms;
    private List<string> pllAlgorithms;

    /// <summary>
    /// The lists are filled when the object is constructed, so they already exist when Awake
    /// indexes them.
    /// </summary>
    public AlgorithmsListController()
    {
        // One local variable is reused for all three groups, but a new List is allocated before
        // each group, so the three fields never share a list.
        var algorithms = new List<string>();
        algorithms.Add("y' (U' R' U R)");
        algorithms.Add("U R U' R'");
        algorithms.Add("R U R'");
        algorithms.Add("y' (R' U' R)");

        algorithms.Add("U (R U R' U') (F' U' F)");
        algorithms.Add("U' R' F R F' R U R'");
        algorithms.Add("U' R' F R F' R U' R'");
        algorithms.Add("(U R U' R') 3");
        algorithms.Add("y (L' U L U') 2 U'");
        algorithms.Add("(R' F R F') 2");
        algorithms.Add("(R U R' U') 2 U'");
        algorithms.Add("(R U' R' U)2 U'");
        algorithms.Add("d R' U' R U2 R' U R");
        algorithms.Add("U' R U R' U2 R U' R'");
        algorithms.Add("d R' U2 R U2 R' U R");
        algorithms.Add("U' R U2 R' U2 R U' R'");
        algorithms.Add("U R U2 R' U R U' R'");
        algorithms.Add("U' R U' R'2 F R F' R U' R'");
        algorithms.Add("R U' R' U2 R U R'");
        algorithms.Add("F' r' F2 r F");
        algorithms.Add("U' R U R' U R U R'");
        algorithms.Add("R' F R F' (R U' R' U) R U' R' U2 (R U' R')");
        algorithms.Add("U' R U' R' U F' U' F");
        algorithms.Add("U' (R U'2 R') U (R U R')");
        algorithms.Add("U2 (R' F R F') U2 (R U R')");
        algorithms.Add("U' (R U' R') U2 (R U' R')");
        algorithms.Add("U' R U R' U (F' U' F) ");
        algorithms.Add("(R U' R' U) R U2 R' U (R U' R')");
        algorithms.Add("R U F R U R' U' F' R' ");
        algorithms.Add("(R U R' U') R U2 R' U' (R U R')");
        algorithms.Add("R F U R U' R' F' U' R' ");
        algorithms.Add("R U2 R' (U' R U R')");
        algorithms.Add("F U R U' R' F' R U' R'");
        algorithms.Add("(R' F R F') (R U' R' U) (R U' R')");
        algorithms.Add("(R U R') U2 (R U R' U') (R U R')");
        algorithms.Add("y' U R' U R U' R' U' R");
        algorithms.Add("U' (R U' R' U) (R U R')");
        algorithms.Add("U' R U2 R' U F' U' F");
        algorithms.Add("(R U' R' U)2 U (R U' R')");
        algorithms.Add("U R' F R F' U R U R'");
        algorithms.Add("(R U' R') U2 (F' U' F)");
        // 41 entries, matching the loop bound in LoadF2L.
        f2lAlgorithms = algorithms;

        algorithms = new List<string>();
        algorithms.Add("R U'2 (R' U' R U' R')");
        algorithms.Add("R U R' U R U'2 R'");
        algorithms.Add("R U R' U R U' R' U R U'2 R'");
        algorithms.Add("R U'2 (R'2 U') (R2 U') R'2 U'2 R");
        algorithms.Add("(r U R' U') (r' F R F')");
        algorithms.Add("F' (r U R' U') (r' F R)");
        algorithms.Add("R2 D R' U2 R D' R' U2 R'");
        algorithms.Add("(R U R' U') (R' F R F')");
        algorithms.Add("F (R U R' U') F'");
        algorithms.Add("F (R U' R' U') (R U R' F')");
        algorithms.Add("R U'2 (R'2 F R F') (R U'2 R')");
        algorithms.Add("(R U B' U') (R' U R B R')");
        algorithms.Add("(R' U' F') (U F R)");
        algorithms.Add("(R' U' F) (U R U' R' F' R)");
        algorithms.Add("f (R U R' U') f'");
        algorithms.Add("(r' U2) (R U R' U) r");
        algorithms.Add("(r U2) (R' U' R U' r')");
        algorithms.Add("f (R U R' U') 2 f'");
        algorithms.Add("(r U r') (U R U' R') 2 (r U' r')");
        algorithms.Add("(R' F' U' F U') (R U R' U R)");
        algorithms.Add("(R U'2) (R'2 U') (R U' R' U2) (F R F')");
        algorithms.Add("(L F') (L' U' L U) (F U' L')");
        algorithms.Add("(R' F R U R' U') (F' U R)");
        algorithms.Add("f (R U) (R2 U' R' U) (R U' ) f'");
        algorithms.Add("(r' U' r) (R' U' R U) (r' U r)");
        algorithms.Add("(R' F R U R' F' R) (F U' F')");
        algorithms.Add("(r U r') (R U R' U')(r U' r')");
        algorithms.Add("(r U'2) (R' U' R) (U R' U') (R U' r')");
        algorithms.Add("r' U2 (R U R' U') (R U R' U) r");
        algorithms.Add("R' F R2 B' R'2 F' R2 B R'");
        algorithms.Add("R B' R'2 F R2 B R'2 F' R");
        algorithms.Add("B' (R' U' R U) 2 B");
        algorithms.Add("F (R U R' U') 2 F'");
        algorithms.Add("(R U R' U' r) (R' U R U' r')");
        algorithms.Add("(r U R' U') (r' R U) (R U' R')");
        algorithms.Add("r' U' R U' R' U2 r");
        algorithms.Add("r U R' U R U'2 r'");
        algorithms.Add("(R U'2) (R'2 F R F') U2 (R' F R F')");
        algorithms.Add("F (R U R' U') F' f ( R U R' U') f'");
        algorithms.Add("f (R U R' U' f') U' (F R U R' U' F')");
        algorithms.Add("(f R U R' U' f') y (F R U R' U' F')");
        algorithms.Add("(R U R' U) (R' F R F' ) U2 (R' F R F')");
        algorithms.Add("F (R U R' U) y' (R' U2 ) (R' F R F')");
        algorithms.Add("r' (R U R U R' U') r (R'2 F R F')");
        algorithms.Add("r' (R U R U R' U') r2 (R'2 U R U') r'");
        algorithms.Add("F R U R' U' (R' F' r U R U' r')");
        algorithms.Add("(R' U') (R' F R F') (U R)");
        algorithms.Add("f (R U) (R2 U' R' U) (R2 U' R') f'");
        algorithms.Add("(R U R' U') (R U' R' F') U' (F R U R')");
        algorithms.Add("(R U' R' U2 R U) y (R U' R' U') F'");
        algorithms.Add("(R' U' R U' R' U2 R) F (R U R' U') F'");
        algorithms.Add("(R U R' U) (R U' R' U') (R' F R F')");
        algorithms.Add("(R' U' R U') (R' U2 R) (R U R' U' R' F R F')");
        algorithms.Add("(R U R' U') (R' F) (R2 U R' U') F'");
        algorithms.Add("(R U R' U) (R' F R F') (R U'2 R')");
        algorithms.Add("r' (R2 U) (R' U R) U'2 (R' U R') r");
        algorithms.Add("r (R'2 U')(R U' R' U2) (R U' R) r'");
        // 57 entries, matching the loop bound in LoadOLL.
        ollAlgorithms = algorithms;

        algorithms = new List<string>();
        algorithms.Add("(R2 U) (R U R' U') (R' U') (R' U R')");
        algorithms.Add("(R U' R) (U R U R) (U' R' U' R2)");
        algorithms.Add("(l U' R) D2 (R' U R) D2 R2");
        algorithms.Add("x' R2 D2 (R' U' R) D2 (R' U R')");
        algorithms.Add("R U R' U' (R' F) (R2 U' R' U') (R U R' F')");
        algorithms.Add("F (R U' R' U') (R U R' F') (R U R' U') (R' F R F')");
        algorithms.Add("M2 U M2 U2 M2 U M2");
        algorithms.Add("(R U R' F') (R U R' U') (R' F R2 U' R' U')");
        algorithms.Add("(R' U2 R) U (R' U2) L U' R U L'");
        algorithms.Add("(R' U2 R U'2) (R' F R U R' U')(R' F' R2 U')");
        algorithms.Add("(R U R' F') (R U2) (R' U2)(R' F R U) (R U2 R' U')");
        algorithms.Add("(R' U' F') (R U R' U')(R' F R2 U' R' U') (R U R' U R)");
        algorithms.Add("(R' U R' d') (R' F' R2 U') (R' U R' F R F)");
        algorithms.Add("(M' U) (M2 U) 2 (M' U2 M2 )U'");
        algorithms.Add("(R'2 u' R U' R) (U R' u) (R2 B U' B')");
        algorithms.Add("(R U R' U') D (R2 U' R U')(R' U R' U) R2 U D'");
        algorithms.Add("(R2 U) (R' U R' U') (R U' R2) D (U' R' U R) D'");
        algorithms.Add("(R' U' R U) D' (R2 U R' U) (R U')2 R'2 U' D");
        algorithms.Add("(R' U' R U' R' U2 R) U (R' U2)L U' R U L' U R' U R");
        algorithms.Add("R U R' U (R U R' F') (R U R' U')(R' F R2 U') R' U2 (R U' R')");
        algorithms.Add("(R2 U R' U') y ( R U R' U')2 (R U R') F U' F2");
        // 21 entries, matching PLL files 01 through 21.
        pllAlgorithms = algorithms;
    }


    public void OnAlgorithmsClick(string algorithms)
    {
        // Positions are saved before the scene changes so Awake can put the containers back where
        // the user left them.
        f2lContainerLastPosition = f2lContainer.localPosition;
        ollContainerLastPosition = ollContainer.localPosition;
        pllContainerLastPosition = pllContainer.localPosition;

        // The chosen sequence and the callback are passed through static members because the next
        // scene is loaded fresh.
        AlgorithmsController.algorithms = algorithms;
        // The group is identified by matching the text against the lists. If a string appeared in
        // both of the first two lists, the F2L branch would win.
        if (f2lAlgorithms.Contains(algorithms))
        {
            AlgorithmsController.cubeItemInitAction = (item) =>
            {
                if (item.HasColor(AlgorithmsController.UP_COLOR))
                {
                    // Pieces carrying UP_COLOR get an empty color list here, whereas the OLL
                    // branch passes UP_COLOR alone.
                    item.ShowColor(new List<RubikColor>(), ignoreItemMaterial);
                }
            };
        }
        else if (ollAlgorithms.Contains(algorithms))
{
            AlgorithmsController.cubeItemInitAction = (item) =>
            {
                if (item.HasColor(AlgorithmsController.UP_COLOR))
                {
                    // For OLL cases, only the UP_COLOR sticker is named on pieces that carry that
                    // color.
                    item.ShowColor(new List<RubikColor> { AlgorithmsController.UP_COLOR }, ignoreItemMaterial);
                }
            };
        }
        SceneAdapter.LoadAlgorithmsScene();
    }

    public void OnBackClick()
    {
        SceneAdapter.LoadMainScene();
    }

    /// <summary>
    /// Tab index: 0 is F2L, 1 is OLL, and any other value is PLL. It starts at 1, so the first
    /// visit opens OLL.
    /// </summary>
    static int showingAlgorithms = 1;
    /// <summary>
    /// These stay at zero until the first row click. The first visit restores the containers to
    /// local position zero.
    /// </summary>
    static Vector3 f2lContainerLastPosition = Vector3.zero;
    static Vector3 ollContainerLastPosition = Vector3.zero;
    static Vector3 pllContainerLastPosition = Vector3.zero;
	// Use this for initialization
	public void Awake ()
    {
        // Rows are created before the positions are restored, so the containers already hold their
        // content when they are moved.
        LoadF2L();
        LoadOLL();
        LoadPLL();

        f2lContainer.localPosition = f2lContainerLastPosition;
        ollContainer.localPosition = ollContainerLastPosition;
        pllContainer.localPosition = pllContainerLastPosition;

        // The interstitial ad is shown only when returning from the algorithms scene, not on other
        // arrivals.
        if (SceneAdapter.LastSceneIsAlgorithms())
        {
            AdsController.ShowInterstitialAdsStatic();
        }

        // Example: the user last picked PLL, which set the index to 2. On return neither of the
        // first two tests matches, so OnPLLTextClick runs.
        if (showingAlgorithms == 0)
        {
            OnF2LTextClick();
        } else if(showingAlgorithms == 1)
        {
            OnOLLTextClick();
        } else
        {
            OnPLLTextClick();
        }
    }

    private void LoadF2L()
    {
        // LoadAll must return at least 41 sprites in list order; with fewer, indexing throws.
        Sprite[] pictures = Resources.LoadAll<Sprite>("F2L/f2l");
        for (int index = 0; index < 41; ++index)
        {
            Sprite picture = pictures[index];
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            AlgorithmsListItem item = Instantiate(itemPrefabs, f2lContainer, false);
            // Each row sends its own sequence string back through OnAlgorithmsClick.
            item.SetData(picture, f2lAlgorithms[index], (algorithms) => OnAlgorithmsClick(algorithms));
        }
    }

    private void LoadOLL()
    {
        // Needs at least 57 sprites under this path, in the same order as ollAlgorithms.
        Sprite[] pictures = Resources.LoadAll<Sprite>("OLL/oll");
        for (int index = 0; index < 57; ++index)
        {
            Sprite picture = pictures[index];
            AlgorithmsListItem item = Instantiate(itemPrefabs, ollContainer, false);
            item.SetData(picture, ollAlgorithms[index], (algorithms) => OnAlgorithmsClick(algorithms));
        }
    }

    private void LoadPLL()
    {
        // The loop starts at 1 to match the file names, so the list index is index - 1.
        for (int index = 1; index <= 21; ++index)
        {
            AlgorithmsListItem item = Instantiate(itemPrefabs, pllContainer, false);
            // File names are zero-padded to two digits. For example, index 7 loads "PLL/07" and
            // index 12 loads "PLL/12".
            item.SetData(Resources.Load<Sprite>("PLL/"+((index<10) ? "0":"") + index), pllAlgorithms[index - 1], (algorithms) => OnAlgorithmsClick(algorithms));
        }
    }

    /// <summary>
    /// Each tab handler stores its index so the next Awake reopens it, activates only its own
    /// scroll view, and highlights only its own label.
    /// </summary>
    public void OnF2LTextClick()
    {
        showingAlgorithms = 0;

        f2lScrollView.SetActive(true);
        ollScrollView.SetActive(false);
        pllScrollView.SetActive(false);
        f2lText.color = highLightText;
        ollText.color = Color.black;
        pllText.color = Color.black;
    }

    public void OnOLLTextClick()
    {
        showingAlgorithms = 1;

        f2lScrollView.SetActive(false);
        ollScrollView.SetActive(true);
        pllScrollView.SetActive(false);

        f2lText.color = Color.black;
        ollText.color = highLightText;
        pllText.color = Color.black;
    }

    public void OnPLLTextClick()
    {
        showingAlgorithms = 2;

        f2lScrollView.SetActive(false);
        ollScrollView.SetActive(false);
        pllScrollView.SetActive(true);

        f2lText.color = Color.black;
        ollText.color = Color.black;
        pllText.color = highLightText;
    }

    // Update is called once per frame
    public void Update ()
    {
		// Escape, which Unity also reports for the Android back button, returns to the main scene.
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClick();
        }
    }
}
