/*
 * Runs a staged in-game tutorial. A singleton manager loads tutorial units per game mode from a
 * text resource, keeps each mode's current unit index in PlayerPrefs, and shows dialogue lines
 * through announcer panels. Gameplay hooks add progress to the current unit; when a unit reaches
 * its finishCount, Show pauses time and presents the next text. Each click on the invisible button
 * advances the lines, and when a unit's lines run out the stored index moves to the next unit and
 * the finished callback fires. Init must run first, because it builds tutorialUnitMap and selects
 * the main unit list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utilities.UI;
using TalbeVan;

public class TutorialManager : BasicGameSingleton<TutorialManager> {
  private TutorialView _tv;

  /// <summary>
  /// ShowAnnouncer picks an announcer by its array position, while SetLines matches each
  /// announcer's type field, so both agree only when the array order follows TutorialAnnouncerType.
  /// </summary>
  public TalbeVan.TutorialAnnouncer[] tutorialAnnouncers;
  public TutorialUnit[] tutorialUnitsValue;
  public string tutorialUnitsKey = "main";
  /// <summary>
  /// The key must exist in tutorialUnitMap or the lookup throws. ToArray makes a new array but
  /// holds the same unit objects as the map, so progress set through either is seen by both.
  /// </summary>
  public void SetTutorialUnit(TutorialType type) {
    tutorialUnitsKey = type.ToString();
    tutorialUnitsValue = tutorialUnitMap[type.ToString()].ToArray();
  }
  /// <summary>
  /// Keyed by mode name ("main", "invasion", "time", "arcade") and filled by
  /// TutorialListing.GetListing in Init.
  /// </summary>
  protected Dictionary<string, List<TutorialUnit>> tutorialUnitMap;

  private GameModeManager _gameModeManager;
  protected GameModeManager gameModeManager{
    get{
      // Fetches GameModeManager.instance on first use and reuses it afterwards; a null result is
      // fetched again on the next access.
      return _gameModeManager ?? (_gameModeManager = GameModeManager.instance);
    }
  }

  /// <summary>
  /// Throws once currentTutorialUnit is null, that is after the last unit of the mode.
  /// </summary>
  public TutorialUnitType currentTutorialUnitType{
    get{
      return currentTutorialUnit.type;
    }
  }

  public bool isChitChatMode = false;

  /// <summary>
  /// Saved per mode as "&lt;key&gt;TutorialIndex". A missing entry reads as 0, so a new player
  /// starts at the first unit, apart from the main tutorial, which Init starts at 5.
  /// </summary>
  public int tUnitsIndex{
    set{
      PlayerPrefs.SetInt(tutorialUnitsKey + "TutorialIndex", value);
    }get{
      return PlayerPrefs.GetInt(tutorialUnitsKey + "TutorialIndex");
    }
  }

  public TutorialUnit currentTutorialUnit{
    get{
      // Null once the stored index reaches the array length, which is how a completed mode appears
      // here; with 6 units and a stored index of 6 the result is null.
      return tUnitsIndex < tutorialUnitsValue.Length ? tutorialUnitsValue[tUnitsIndex] : null;
    }
  }

  public TLine currentTLine{
    get{
      return currentTutorialUnit != null ? currentTutorialUnit.GetCurrentTLine : null;
    }
  }

  public override void Init() {
    // Seeded only when no value is stored yet, so an earlier save is never overwritten.
    if(!PlayerPrefs.HasKey("mainTutorialIndex"))
      PlayerPrefs.SetInt("mainTutorialIndex",  5);

    // Uses a TutorialView already on this object and creates one only when none is found; view is
    // set before base.Init runs.
    _tv = GetComponent<TutorialView>();
    view = _tv;
    if(view == null){
      view = _tv = TutorialView.Create();
    }
    base.Init();

    tutorialUnitMap = TutorialListing.GetListing();

    // Replays saved progress by marking every unit below each mode's stored index as finished. For
    // a fresh main tutorial the index of 5 marks units 0 to 4. The stored index must not exceed
    // the mode's unit count, because the loop indexes the list directly.
    foreach(KeyValuePair<string, List<TutorialUnit>> kVPair in tutorialUnitMap){
      int tutUnitIndex = PlayerPrefs.GetInt(kVPair.Key + "TutorialIndex");
      List<TutorialUnit> tutUnits = kVPair.Value;
      for(int i = 0; i < tutUnitIndex; i++){
        tutUnits[i].Finish();
      }
    }
    // Main is the active mode after Init; other modes need their own SetTutorialUnit call.
    SetTutorialUnit(TutorialType.main);
  }

  protected override void OnClickButton(uButton uBtn) {
    base.OnClickButton(uBtn);
    // The button is matched by its GameObject name. Advancing comes before CheckChitChat, so a
    // unit that has just cleared isChitChatMode closes the panel on this same click.
    switch(uBtn.name){
    case "btn_invisible":
      OnClickTutorialUnitTLineUpdate();
      CheckChitChat(); // 혼잣말 챡챡
      break;
    }
  }

  public void OnClickTutorialUnitTLineUpdate() {
    switch(tutorialUnitsKey){
    case "main":
      CheckMainTutorialUnitTLineUpdate();
      break;
    case "invasion":
    case "arcade":
    case "time":
      CheckWorldTutorialUnitTLineUpdate();
      break;
    }
  }

  /// <summary>
  /// In world modes the unit is marked finished as soon as its current line is used up. After the
  /// last line, the callback gets the mode key plus the type name, for example "arcade" +
  /// "Explain". Chat mode then ends and the stored index moves to the next unit.
  /// </summary>
  protected void CheckWorldTutorialUnitTLineUpdate(){
    if(currentTLine.IsFinished){
      currentTutorialUnit.Finish();
      currentTutorialUnit.currentTlineIndex++;
      if(currentTutorialUnit.IsLastLineFinished){
        CallTutorialUnitFinishedDelegate(tutorialUnitsKey + currentTutorialUnitType.ToString());
        static_audiomanager.getInstance.play_sfx("Audio/Pickup item", Vector3.zero);
        isChitChatMode = false;
        tUnitsIndex++;
      }
    }
  }
  protected void CheckMainTutorialUnitTLineUpdate() {
    if(currentTLine.IsFinished){
      currentTutorialUnit.currentTlineIndex++;
      if(currentTutorialUnit.isIntroFinished){
        isChitChatMode = false;
        switch(currentTutorialUnitType) {
        case TutorialUnitType.Movement :
        break;
        case TutorialUnitType.Shooting:
        break;
        case TutorialUnitType.Enemy:
          gameModeManager.canSpawn();
        break;
        case TutorialUnitType.Orb:
          gameModeManager.canSpawn();
        break;
        case TutorialUnitType.Boost:
          gameModeManager.canSpawn();
        break;
        case TutorialUnitType.Bomb:
          gameModeManager.canSpawn();
        break;
        }
      }else{
        if(currentTutorialUnit.IsLastLineFinished){
          // The main-mode callback gets only the bare type name, without the mode key.
          CallTutorialUnitFinishedDelegate(currentTutorialUnitType.ToString());
          Core.instance.ShowControllers(false);

          Core.instance.DisableInternalComponents();
          static_audiomanager.getInstance.play_sfx("Audio/Pickup item", Vector3.zero);
          // Chat mode is normally still set from Show, so CheckChitChat goes on to the next unit's
          // first text; only after Bomb does the panel close instead.
          switch(currentTutorialUnitType) {
          case TutorialUnitType.Bomb:
            isChitChatMode = false;
            break;
          }

          tUnitsIndex++;
        }
      }
    }
  }

  protected void CheckChitChat() {
    if(isChitChatMode){
      UpdateTutorial();
    }else{
      Hide();
    }
  }

  public bool isTutorialUnitsFinished(string typeStr) {
    // A mode counts as finished when its stored index has reached its unit count; typeStr must be
    // a key in tutorialUnitMap.
    return PlayerPrefs.GetInt(typeStr + "TutorialIndex") >= tutorialUnitMap[typeStr].Count;
  }

  public bool isTutorialUnitsFinished(TutorialType type) {
    return isTutorialUnitsFinished(type.ToString());
  }

  public bool isCurrentTutorialTypeFinished() {
    return isTutorialUnitsFinished(tutorialUnitsKey);
  }

  public int GetTutorialUnitsCount(string typeStr) {
    return tutorialUnitMap[typeStr].Count;
  }

  public int GetTutorialUnitsCount(TutorialType type) {
    return GetTutorialUnitsCount(type.ToString());
  }

  public int GetCurrentTutorialUnitsCount() {
    return GetTutorialUnitsCount(tutorialUnitsKey);
  }

  /// <summary>
  /// These index by tUnitsIndex directly, so they need a mode that is not yet finished; they return
  /// IsFinished after the update.
  /// </summary>
  public bool AddCurrentTutorialUnitProgress(float val) {
    tutorialUnitsValue[tUnitsIndex].currentProgress += val;
    return tutorialUnitsValue[tUnitsIndex].IsFinished;
  }

  public bool SetCurrentTutorialUnitProgress(float val) {
    tutorialUnitsValue[tUnitsIndex].currentProgress = val;
    return tutorialUnitsValue[tUnitsIndex].IsFinished;
  }

  /// <summary>
  /// These index the unit array by the enum's integer value, so they assume the array order matches
  /// TutorialUnitType.
  /// </summary>
  public bool AddTutoriaUnitProgress(TutorialUnitType type, float val) {
    tutorialUnitsValue[(int)type].currentProgress += val;
    return tutorialUnitsValue[(int)type].IsFinished;
  }

  public bool SetTutoriaUnitProgress(TutorialUnitType type, float val) {
    tutorialUnitsValue[(int)type].currentProgress = val;
    return tutorialUnitsValue[(int)type].IsFinished;
  }

  public void ShowAnnouncer(TutorialAnnouncerType aType) {
    // The announcer at position (int)aType is shown and every other one is hidden.
    for(int i = 0; i < tutorialAnnouncers.Length; i++) {
      if(i != (int)aType) {
        tutorialAnnouncers[i].Hide();
      }else{
        tutorialAnnouncers[i].Show();
      }
    }
  }

  public void SetLines(string textStr, TutorialAnnouncerType aType = TutorialAnnouncerType.Commander){
    foreach(var announcer in tutorialAnnouncers){
      if(announcer.type==aType){
        announcer.Show();
        announcer.SetDescriptionTextLabel(textStr);
      }else{
        announcer.Hide();
      }
    }
  }

  public override void Show() {
    // Does nothing once the current mode is finished. Setting timeScale to 0 freezes gameplay
    // during dialogue, and Hide sets it back to 1.
    if(isCurrentTutorialTypeFinished()){
      return;
    }
    Time.timeScale = 0;

    static_audiomanager.getInstance.play_sfx("Audio/Pickup item", Vector3.zero);
    // Moves the panel to the end of its parent's children so it draws above its siblings.
    rectTransform.SetAsLastSibling();
    gameObject.SetActive(true);
    isChitChatMode = true;
    // Controllers are touched only while a player exists.
    if(Player.instance != null){
      Core.instance.ShowControllers(false);
      Core.instance.DisableInternalComponents();
    }
    UpdateTutorial();
  }

  public override void Hide() {
    Time.timeScale = 1;
    gameObject.SetActive(false);
    if(Player.instance != null){
      Core.instance.EnableInternalComponents();
      Core.instance.ShowControllers(true);
    }
  }

  public void Clean() {
    RemoveTutorialUnitFinishedDelegate();
    RemoveTutorialUnitStartedDelegate();
  }

  public void UpdateTutorial() {
    Debug.LogWarning("UpdateTutorial: " + currentTutorialUnitType);
    // The started callback fires only on the first text of the first line. Only Explain units get
    // the mode key as a prefix, so the name is for example "timeExplain" but plain "Movement".
    if(currentTutorialUnit.IsFirstTLineIndex && currentTutorialUnit.GetCurrentTLine.currentTextIndex == 0){
      CallTutorialUnitStartedDelegate((currentTutorialUnitType == TutorialUnitType.Explain ? tutorialUnitsKey : string.Empty) + currentTutorialUnitType.ToString());
    }
    TLine tl = currentTLine;
    Debug.LogWarning(currentTutorialUnit.type + " " + (tl != null ? tl.currentTextIndex : -1));
    if(tl != null){
      // Each call uses up one text; a line with no texts left yields "Over".
      string textStr = tl.NextText();
      SetLines(textStr, tl.announcerType);
    }
  }

  private bool IsDelegateAvailable(TutorialUnitType type){
    if(currentTutorialUnit == null){
      return false;
    }
    // Progress counts only while the matching unit is current, its mode is unfinished and no
    // dialogue is open, so nothing builds up during the paused conversation.
    return currentTutorialUnitType == type && !isCurrentTutorialTypeFinished() && !isChitChatMode;
  }

  public void OnMovementUpdate() {
    if(!IsDelegateAvailable( TutorialUnitType.Movement )) {
      return;
    }
    // Movement and Shooting add seconds through deltaTime, while the other hooks count events. A
    // finishCount of 3 means three seconds of movement before Show reopens the dialogue.
    currentTutorialUnit.currentProgress += Time.deltaTime;
    if(currentTutorialUnit.IsFinished) {
      Show();
    }
  }

  public void OnEnemyDead() {
    // Spawning is allowed on every enemy death, before and apart from the tutorial check.
    gameModeManager.canSpawn();

    if(!IsDelegateAvailable(TutorialUnitType.Enemy)) {
      return;
    }
    currentTutorialUnit.currentProgress++;
    if(currentTutorialUnit.IsFinished) {
      Show();
    }
  }

  public void OnShootingUpdate() {
    if(!IsDelegateAvailable(TutorialUnitType.Shooting)) {
      return;
    }
    currentTutorialUnit.currentProgress += Time.deltaTime;
    if(currentTutorialUnit.IsFinished) {
      Show();
    }
  }

  public void OnOrbUpdate() {
    if(!IsDelegateAvailable(TutorialUnitType.Orb)) {
      return;
    }
    currentTutorialUnit.currentProgress++;
    if(currentTutorialUnit.IsFinished) {
      Show();
    }
  }

  public void OnBoostUpdate() {
    if(!IsDelegateAvailable(TutorialUnitType.Boost)) {
      return;
    }
    currentTutorialUnit.currentProgress++;
    if(currentTutorialUnit.IsFinished) {
      Show();
    }
  }

  public void OnBombUpdate() {
    if(!IsDelegateAvailable(TutorialUnitType.Bomb)) {
      return;
    }
    currentTutorialUnit.currentProgress++;
    if(currentTutorialUnit.IsFinished) {
      Show();
    }
  }


  private System.Action<string> _onTutorialUnitStarted;
  /// <summary>
  /// Only one listener is held; setting a new one replaces the old one.
  /// </summary>
  public void SetTutorialUnitStartedDelegate(System.Action<string> del){
    _onTutorialUnitStarted = del;
  }
  public void RemoveTutorialUnitStartedDelegate(){
    _onTutorialUnitStarted = null;
  }
  private void CallTutorialUnitStartedDelegate(string tuName){
    if(_onTutorialUnitStarted != null){
      _onTutorialUnitStarted(tuName);
    }
  }

  private System.Action<string> _onTutorialUnitFinished;
  public void SetTutorialUnitFinishedDelegate(System.Action<string> del){
    _onTutorialUnitFinished = del;
  }
  public void RemoveTutorialUnitFinishedDelegate(){
    _onTutorialUnitFinished = null;
  }
  private void CallTutorialUnitFinishedDelegate(string tuName){
    if(_onTutorialUnitFinished != null){
      _onTutorialUnitFinished(tuName);
    }
  }

}

namespace TalbeVan {
  [System.Serializable]
  public class TutorialUnit {
    public string name;
    public TutorialUnitType type;
    public int currentTlineIndex;
    public float currentProgress;
    public float finishCount;

    public List<TLine> tLines = new List<TLine>();
    /// <summary>
    /// -1 means unset. The getter then falls back to Count-2, so every line but the last two counts
    /// as intro; with 5 lines the intro range is 3.
    /// </summary>
    private int _tLineIntroRange = -1;
    public int tLineIntroRange{
      set{
        _tLineIntroRange = value;
      } get{
        if(_tLineIntroRange == -1){
          _tLineIntroRange = tLines.Count-2;
        }
        return _tLineIntroRange;
      }
    }

    public void Reset() {
      currentProgress = 0;
    }

    public void Finish() {
      currentProgress = finishCount;
    }

    public float GetCurrentProgress {
      get {
        // Progress as a ratio clamped to 0..1; 1.5 of a finishCount of 3 gives 0.5.
        return Mathf.Clamp(currentProgress / finishCount, 0, 1);
      }
    }

    public bool IsFinished {
      get {
        return GetCurrentProgress >= 1;
      }
    }

    public bool isIntroFinished {
      get {
        return currentTlineIndex == (tLineIntroRange);
      }
    }

    public bool IsLastLineFinished {
      get {
        return currentTlineIndex == tLines.Count;
      }
    }

    public TLine GetCurrentTLine {
      get {
        // Null when the index equals Count, which callers treat as the end of the unit.
        return currentTlineIndex == tLines.Count ? null : tLines[currentTlineIndex];
      }
    }

    public bool IsFirstTLineIndex {
      get {
        return currentTlineIndex == 0;
      }
    }

    public bool IsLastTLineIndex {
      get {
        return currentTlineIndex == tLines.Count - 1;
      }
    }

    public bool isCurrentTlineFinished{
      get{
        return GetCurrentTLine == null ? false : GetCurrentTLine.IsFinished;
      }
    }
  }

  [System.Serializable]
  public class TLine {
    public TutorialAnnouncerType announcerType;
    public int currentTextIndex;
    protected List<string> texts = new List<string>();

    public TLine() {
    }

    public TLine(TutorialAnnouncerType announcerType) {
      this.announcerType = announcerType;
    }

    public bool IsFinished {
      get {
        return currentTextIndex == texts.Count;
      }
    }

    public void AddText(string valText) {
      texts.Add(valText);
    }

    public string NextText() {
      // Returns the text and then increments, so the cursor stops at texts.Count, which IsFinished
      // tests.
      return IsFinished ? "Over" : texts[currentTextIndex ++];
    }
  }

  [System.Serializable]
  public class TutorialAnnouncer {
    public string name;
    public TutorialAnnouncerType type;

    public GameObject gameObject;
    public Text announcerName;

    public Text descriptionText;
    public void SetDescriptionTextLabel(string val) {
      Utilities.StaticUtils.TypeWriterTo(descriptionText, val);
    }

    /// <summary>
    /// Reveals the text one character at a time, waiting 0.2 s after a comma, 0.4 s after a period
    /// and 0.1 s otherwise. WaitForSeconds runs on scaled time, so it does not advance while
    /// timeScale is 0.
    /// </summary>
    public IEnumerator AnimateCoroutine(string description) {
      gameObject.SetActive(true);
      int ind = 0;
      SetDescriptionTextLabel( description );
      while(ind < description.Length){
        SetDescriptionTextLabel( description.Substring(0,ind+1));
        if(description[ind] == ','){
          yield return new WaitForSeconds(0.2f);
        }else if(description[ind] == '.'){
          yield return new WaitForSeconds(0.4f);
        }else{
          yield return new WaitForSeconds(0.1f);
        }
        ind++;
      }
    }

    public void Show() {
      gameObject.SetActive(true);
    }

    public void Hide() {
      gameObject.SetActive(false);
    }
  }

  public static class TutorialListing {
    /// <summary>
    /// After a skipped header line, each line holds comma-separated fields: mode key, unit name
    /// (which must match a TutorialUnitType name), finishCount and intro range, then tokens.
    /// "Commander" or "Pilot" starts a new line and any other token is added as text to the latest
    /// line. For example, main,Movement,3,2,Commander,Hi,Pilot,Go gives one unit with two lines.
    /// </summary>
    public static Dictionary<string, List<TutorialUnit>> GetListing() {
      Dictionary<string, List<TutorialUnit>> listing = new Dictionary<string, List<TutorialUnit>>();
      listing.Add("main", new List<TutorialUnit>());
      listing.Add("invasion", new List<TutorialUnit>());
      listing.Add("time", new List<TutorialUnit>());
      listing.Add("arcade", new List<TutorialUnit>());

      string filePath = "TextAssets/TutorialListing";
      TextAsset ta = Resources.Load(filePath) as TextAsset;
      string[] lines = ta.text.Split('\n');
      for(int i = 1; i < lines.Length; i++) {
        string[] words = lines[i].Split(',');
        TutorialUnit tutUnit = new TutorialUnit();
        tutUnit.name = words[1].Trim();
        tutUnit.type = (TutorialUnitType)System.Enum.Parse(typeof(TutorialUnitType), tutUnit.name);
        tutUnit.finishCount = int.Parse(words[2]);
        tutUnit.tLineIntroRange = int.Parse(words[3]);

        List<TLine> tLines = tutUnit.tLines;
        for(int w = 4; w < words.Length; w++) {
          // Only leading spaces and tabs are removed. A text token before any speaker token has no
          // line to join, and the list indexing then throws.
          string trimWord = words[w].TrimStart(' ', '\t');
          switch(trimWord) {
          case "Commander":
            tLines.Add(new TLine(TutorialAnnouncerType.Commander));
            break;
          case "Pilot":
            tLines.Add(new TLine(TutorialAnnouncerType.Pilot));
            break;
          default:
            tLines[tLines.Count-1].AddText(trimWord);
            break;
          }
        }
        // words[0] must be one of the four keys added above, or the lookup throws.
        listing[words[0]].Add(tutUnit);
      }
      return listing;
    }
  }
}
