/*
 * Switches one RubikCube between three modes: a self-spinning splash screen, move-limited
 * challenges and free practice. ShowInterface is the single entry point for a mode change; it sets
 * the button groups, whether the cube can be touched, and the auto-rotation for that mode.
 * Challenges take their scramble length and move budget from the stored level, and each turn
 * reported by the cube's rotate callback spends one move. Undo turns give a move back instead.
 * Practice loads its cube state as JSON through GameDataModel when it opens, and saves it on quit,
 * upset or reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
    public Canvas rootCanvas;
    public GameObject splashButtonGroup;
    public GameObject gameButtonGroup;
    public GameObject practiceButtonGroup;
    public Text levelText;
    public Text stepLeftText;

    public RubikCube rubikCube;

    /// <summary>
    /// Current mode; OnQuitButtonClick and OnRubikCubeRotate branch on it.
    /// </summary>
    private InterfaceType interfaceType;

    /// <summary>
    /// Set by OnUndoButtonClick when Undo succeeds, and cleared by the next rotation callback,
    /// which then refunds a move instead of spending one.
    /// </summary>
    private bool isUndoing;

    /// <summary>
    /// Moves remaining in the current challenge; LevelInit sets it and only Game-mode rotation
    /// callbacks change it.
    /// </summary>
    private int stepLeft;

    private RubikCubeCompleteCondition completeCondition;

    public void Awake() {
    }

    void Start () {
        // Counts an app open only when no previous scene name is recorded, so returning from
        // another scene does not count again.
        if(string.IsNullOrEmpty(SceneAdapter.GetLastSceneName())){
            GameDataModel.AddGameOpenTime();
        }
        // Subscribed once here; every cube turn, including undo turns, comes back through
        // OnRubikCubeRotate.
        rubikCube.onCubeRotateCallback += OnRubikCubeRotate;
        ShowInterface(InterfaceType.Splash);
        RefreshMarkBoard();
        if(SceneAdapter.LastSceneIsAlgorithmsList()){
            AdsController.ShowInterstitialAdsStatic();
        }
    }

    private void ShowInterface(InterfaceType type) {
        interfaceType = type;
        // On the splash screen the cube only spins by itself: both finger spinning and face turns
        // are off.
        rubikCube.SetFingerRotateEnable(type != InterfaceType.Splash);
        splashButtonGroup.SetActive(type == InterfaceType.Splash);
        gameButtonGroup.SetActive(type == InterfaceType.Game);
        practiceButtonGroup.SetActive(type == InterfaceType.Practice);
        rubikCube.rotatable = (type != InterfaceType.Splash);
        if (type == InterfaceType.Splash) {
            rubikCube.HideColor(new List<RubikColor>());
            rubikCube.ResetPosition();
            rubikCube.StartAutoRotate(new Vector3(0, -1, 0), 0.2f, 1);
        }else if (type == InterfaceType.Game) {
            LevelInit();
            rubikCube.StartAutoRotate(new Vector3(0, -1, 0), 7, 0.9f);
        }else if (type == InterfaceType.Practice) {
            rubikCube.StartAutoRotate(new Vector3(0, -1, 0), 0.2f, 0.9f);
            rubikCube.HideColor(new List<RubikColor>());
            // Restores the cube saved on the last practice quit, upset or reset; an empty string
            // means nothing was saved and the cube stays solved.
            string savedCube = GameDataModel.GetPracticeRubikCubeInfo();
            if(!string.IsNullOrEmpty(savedCube)){
                JsonUtility.FromJson<RubikCubeInfo>(savedCube).ApplyToCube(rubikCube);
            }
        }
        RefreshMarkBoard();
    }

    public void OnPracticeButtonClick(){
        AudioController.instance.PlayButton(true);
        GameDataModel.AddPracticeTime();
        ShowInterface(InterfaceType.Practice);
    }

    private void LevelInit(){
        rubikCube.ResetPosition();
        // Levels fall into tiers of 4, 8, 16... levels, and the tier number is both the scramble
        // length and the move budget. For level 6: 6-4=2 gives 1, then 2-8 goes negative and gives
        // 2, so two moves. Levels 1-4 give 1, 5-12 give 2 and 13-28 give 3. Level 0 gives 0, which
        // leaves the cube unturnable.
        int currentLevel = GameDataModel.GetCurrentLevel();
        stepLeft = 0;
        int unit = 4;
        while(currentLevel > 0){
            currentLevel -= unit;
            stepLeft++;
            unit *= 2;
        }
        completeCondition = new CompleteWholeCubeCondition(rubikCube);
        completeCondition.HideIgnoreColor(rubikCube.hideCubeQuadMaterial);
        rubikCube.Upset(stepLeft);
        // Cleared after scrambling so Undo cannot walk back through the scramble moves.
        rubikCube.ClearUndoHistory();
        rubikCube.rotatable = (stepLeft > 0);
    }

    public void OnQuitButtonClick() {
        AudioController.instance.PlayButton(true);
        if (interfaceType == InterfaceType.Splash) {
            Application.Quit();
        } else if (interfaceType == InterfaceType.Game) {
            ShowInterface(InterfaceType.Splash);
        } else if (interfaceType == InterfaceType.Practice) {
            // Only practice saves on quit; a challenge that is left is discarded, and the next one
            // is rebuilt from the stored level.
            GameDataModel.SavePracticeRubikCubeInfo(JsonUtility.ToJson(new RubikCubeInfo(rubikCube)));
            ShowInterface(InterfaceType.Splash);
            // Interstitial ads appear only after more than three practice sessions.
            if(GameDataModel.GetPracticeTime() > 3){
                AdsController.ShowInterstitialAdsStatic();
            }
        }
    }

    public void OnChallengeButtonClick() {
        ShowInterface(InterfaceType.Game);
    }

    public void OnUpsetButtonClick(){
        rubikCube.Upset(20);
        rubikCube.ClearUndoHistory();
        GameDataModel.SavePracticeRubikCubeInfo(JsonUtility.ToJson(new RubikCubeInfo(rubikCube)));
        if(GameDataModel.GetPracticeTime() > 3){
            AdsController.ShowInterstitialAdsStatic();
        }
        AudioController.instance.PlayButton(true);
    }

    public void OnResetButtonClick(){
        rubikCube.ResetPosition();
        GameDataModel.SavePracticeRubikCubeInfo(JsonUtility.ToJson(new RubikCubeInfo(rubikCube)));
        if(GameDataModel.GetPracticeTime() > 3){
            AdsController.ShowInterstitialAdsStatic();
        }
        AudioController.instance.PlayButton(true);
    }

    public void OnUndoButtonClick(){
        if(rubikCube.Undo()){
            isUndoing = true;
            RefreshMarkBoard();
        }
        AudioController.instance.PlayButton(true);
    }

    public void OnRubikCubeRotate(object sender, System.EventArgs args){
        // Only challenges count moves; practice turns change nothing here but end an undo's flag.
        if(interfaceType != InterfaceType.Game){ isUndoing = false; return; }
        if(isUndoing){
            // An undo turn refunds the move it reverses.
            stepLeft++;
            isUndoing = false;
        }else{
            stepLeft--;
        }
        rubikCube.rotatable = (stepLeft > 0);
        RefreshMarkBoard();
        // When the cube is solved, the stored level rises and ShowInterface(Game) runs LevelInit
        // again for the next scramble.
        if(completeCondition.Complete()){
            GameDataModel.AddCurrentLevel();
            ShowInterface(InterfaceType.Game);
        }
    }

    /// <summary>
    /// Gives the zero-based position of the current level within its tier and the tier size, using
    /// the same 4, 8, 16 tiers as LevelInit. Level 6: 6&gt;4 gives 2 with tier 8, so progress is 1
    /// of 8. Level 4 gives 3 of 4.
    /// </summary>
    private void GetProgressBarProgress(out int progress, out int maxProgress){
        progress = GameDataModel.GetCurrentLevel();
        maxProgress = 4;
        while(progress > maxProgress){
            progress = progress - maxProgress;
            maxProgress = maxProgress * 2;
        }
        progress = progress - 1;
    }

    private void RefreshMarkBoard(){
        levelText.text = GameDataModel.GetCurrentLevel().ToString();
        stepLeftText.text = stepLeft.ToString();
    }

    private static int GetUpsetStepCount(int level){
        // Caps a scramble length at 20 moves.
        return level >= 20 ? 20 : level;
    }

    public void TestButtonClick(){
        GameDataModel.AddCurrentLevel();
        RefreshMarkBoard();
    }

    public void Learn(){
        SceneAdapter.LoadAlgorithmsListScene();
    }

    public void Update()
    {
        // Escape, which Android's back button also sends, acts like the quit button.
        if (Input.GetKeyDown(KeyCode.Escape)){
            OnQuitButtonClick();
        }
    }

    enum InterfaceType {
        Splash,
        Game,
        Practice
    }
}
