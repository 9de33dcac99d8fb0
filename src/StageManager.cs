/*
 * Runs one combat stage as a scene-wide singleton. Awake claims the static instance and attaches
 * pooler and system components. Start then spawns the chosen character and starts waves. It then
 * rescales rewards for the stage buff and then for the difficulty, and prunes designs and recipes
 * that are already discovered. During play it answers drop rolls, chest placement and enemy-death
 * notifications, mostly by forwarding to the wave manager. A stage closes through StartStageEnd,
 * then FinishStage or FailStage, and finally EndStage, RetryStage or ExitStage. Flags such as
 * isStageEnding, areExitsOpen and isChangingScene stop those steps from repeating or running out
 * of turn.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while still null, so a second StageManager neither replaces it nor adds
    /// its own pooler and system components. This class never clears it.
    /// </summary>
    public static StageManager instance;

    /// <summary>
    /// Reward entries whose amounts are rescaled in place in Start, first by the stage buff and
    /// then by the difficulty. Discovered Design and Recipe entries are removed afterwards. The
    /// extra-chest helpers read these already-scaled amounts.
    /// </summary>
    public List<CollectedMaterialInfo> materialsForWinning = new List<CollectedMaterialInfo>();
    /// <summary>
    /// Each entry is rolled on its own in GetMaterialToDrop. Its dropChance is multiplied by the
    /// buff and difficulty steps and can be raised through IncreaseMaterialDropChance.
    /// </summary>
    public List<MaterialDropInfo> stageMaterials = new List<MaterialDropInfo>();
    /// <summary>
    /// Chests kept inactive until SpawnChest activates one by index; the indexes are handed out by
    /// GetChestIndex.
    /// </summary>
    public List<GameObject> stageChests = new List<GameObject>();
    public GameObject healingCollectable;
    /// <summary>
    /// Stays 1 unless the Gold stage buff sets it to 2; it is read only through
    /// GetStageGoldModifier.
    /// </summary>
    private float stageGoldModifier = 1f;

    /// <summary>
    /// Compared against a roll from 0 to 1 in ShouldDropHealing. Start replaces this default with
    /// the saved value. Decreases clamp at 0 but increases have no upper clamp, so a value of 1 or
    /// more makes every roll succeed.
    /// </summary>
    private float healingDropChance = 0.001f;
    public string currentControlScheme;

    public SceneTransitionManager sceneTransitionManager;
    public Camera mainCamera;
    public CinemachineVirtualCamera playerCamera;
    public List<StageExit> stageExits = new List<StageExit>();
    public WaveManager waveManager;
    public GameObject collectiblesHolder;
    public Character player;
    public MusicManager musicManager;
    public GameObject gamepadCrosshairHolder;
    public GameObject gamepadCrosshairSprite;
    public Volume postProcessVolume;
    public FieldEventManager fieldEventManager;
    /// <summary>
    /// When true, FailStage removes all collected gold before the fail screen is shown, so that
    /// screen reports 0 gold.
    /// </summary>
    public bool loseEverythingCollected = false;
    public bool hasSpecialHazardIndicator = false;
    public SpecialHazardIndicator specialhazardIndicator;
    public Transform initialSpawnPosition;


    /// <summary>
    /// Scaled by the Gold buff and by the difficulty; GetGoldAmountForExtraChest takes 5% of the
    /// scaled value.
    /// </summary>
    public int amountOfGoldForWinning;

    public Chest endOfStageChest;
    public PlayerInput playerInput;

    protected CollectablesManager collectablesManager;

    public bool isGamePaused = false;


    public bool isSecretLastStage = false;
    /// <summary>
    /// Passed on to GameplayManager only when this is the secret last stage and its saved state is
    /// not ExitsMissing.
    /// </summary>
    public int secretAreaIndexToOpen = 0;

    /// <summary>
    /// Starts at 0 and grows by one on each GetChestIndex call, so chests are claimed in list
    /// order.
    /// </summary>
    private int currentChestIndex;
    /// <summary>
    /// Set once a scene load has been started, which makes later EndStage, RetryStage and ExitStage
    /// calls return at once.
    /// </summary>
    private bool isChangingScene = false;
    private bool isStageEnding = false;
    private bool isLastBossDead = false;
    /// <summary>
    /// Set by OpenExits; after that RetryStage refuses to reload the stage.
    /// </summary>
    private bool areExitsOpen = false;
    private bool characterIsDead = false;

    /// <summary>
    /// Seconds of scaled time (Time.deltaTime) before post-run gathering is allowed on failure.
    /// Time spent paused at timeScale 0 does not count. FinishStage does not consult this flag.
    /// </summary>
    private float timeForGatheringToActivate = 30f;
    private float elapsedTimeForGathering = 0f;
    private bool isGatheringActive = false;

    public bool isTestMode = false;
    public WaveManager testWaveManager;
    public StageStatsManager stageStatsManager;

    public bool isLocalizationMode = false;

    /// <summary>
    /// Fetched from the post-process profile only on Malignous difficulty.
    /// </summary>
    private Vignette vignette;

    /// <summary>
    /// Serialized, but Start sets it to true if any qualifying entry exists; otherwise it keeps the
    /// inspector value.
    /// </summary>
    [SerializeField]
    private bool stageHasObtainableMaterials;


    void Awake()
    {
        // Only the first StageManager attaches these components. That first instance must exist
        // before Start, which calls FoodSystemManager.instance and ElixirSystemManager.instance.
        if (instance == null)
        {
            instance = this;
            gameObject.AddComponent<EnemyProjectilePooler>();
            gameObject.AddComponent<HitEffectPooler>();
            gameObject.AddComponent<FoodSystemManager>();
            gameObject.AddComponent<ElixirSystemManager>();
        }
    }

    void Start()
    {
        // Checked before the buff, the difficulty and the discovery pruning change the list. It
        // uses the same filter as GetStageMaterialsForExtraLevel: not a boss material, not a
        // Design and not a Recipe.
        for (int i = 0; i < materialsForWinning.Count; i++) {
            if (!materialsForWinning[i].materialInfo.isBossMaterial
                && materialsForWinning[i].materialInfo.materialType != MaterialType.Design
                && materialsForWinning[i].materialInfo.materialType != MaterialType.Recipe)
            {
                stageHasObtainableMaterials = true;
                break;
            }
        }

        mainCamera.gameObject.AddComponent<PixelPerfectSettingChecker>();

        collectablesManager = collectiblesHolder.GetComponent<CollectablesManager>();
        // The saved chance replaces the field default before any healing drop can be rolled.
        healingDropChance = SaveStateManager.instance.LoadHealingDropChance();
        musicManager.StartStageMusic();
        // The character must exist before StartWaves, the hazard indicator setup and
        // AddStageStatsManager, because each of them reads player.
        SpawnCharacter(GameplayManager.instance.GetChosenClass());
        GameplayUIManager.instance.InitializeSkillAutoSettings();
        StartWaves();

        // The buff is applied before the difficulty, so the multipliers compound. With a Gold buff
        // on Hard, 100 winning gold becomes 200 and then 300.
        CheckForBuff();

        BlessingSystemManager.instance.SetInsideBattleStatus(true);

        if (fieldEventManager != null)
        {
            BlessingSystemManager.instance.ApplyBlessingsToFieldMaterials(fieldEventManager);
            fieldEventManager.ToggleActivation(true);
            fieldEventManager.SpawnFieldEvents();
        }

        // On Explorer this calls StartStageEnd straight away, which relies on collectablesManager
        // and player being set above.
        AdaptForDifficultySetting();

        GameplayManager.instance.InitializeStatBuffSimulator();
        FoodSystemManager.instance.InitializeFoodSystem();
        ElixirSystemManager.instance.InitializeElixirSystem();

        if (hasSpecialHazardIndicator) {
            specialhazardIndicator.DefineCharacter(player);
        }

        // Pruning runs after scaling, so Easy's minimum of 1 is applied even to entries that are
        // then removed as already discovered.
        CheckMaterialsForWinning();
        AddStageStatsManager();

        BlessingSystemManager.instance.ApplyBlessingsToWaveManager(waveManager);
    }

    void Update()
    {
        // The gathering timer runs once. With the default 30 seconds, the flag turns on in the
        // first frame after 30 seconds of unpaused play, and it never turns off again.
        if (!isGatheringActive)
        {
            elapsedTimeForGathering += Time.deltaTime;
            if (elapsedTimeForGathering > timeForGatheringToActivate)
            {
                isGatheringActive = true;
            }
        }

        // Moves the crosshair holder each frame only while a gamepad drives the character; with
        // mouse control it stays where it was.
        if (player != null && player.IsBeingControlledByGamepad())
        {
            gamepadCrosshairHolder.transform.position = player.crosshairFollowPosition.position;
        }
    }

    public void SpawnCharacter(CharacterClass characterClass)
    {
        // The prefab path is "Characters/" plus the enum name, so CharacterClass.Chef loads
        // "Characters/Chef"; it spawns at initialSpawnPosition.
        GameObject chosenCharacter = Instantiate(Resources.Load<GameObject>("Characters/" + characterClass.ToString()), initialSpawnPosition.position, Quaternion.identity);
        player = chosenCharacter.GetComponent<Character>();
        player.InitializeCharacter(mainCamera, postProcessVolume);
        playerCamera.m_Follow = player.transform;
        playerInput = player.GetComponent<PlayerInput>();
        // This value comes from the live PlayerInput and is overwritten a few lines below by the
        // scheme kept from the previous screen.
        currentControlScheme = playerInput.currentControlScheme;

        // Matches only the base Chef class; ChefGod does not get a ServeCheckManager here.
        if (player.characterClass == CharacterClass.Chef) {
            gameObject.AddComponent<ServeCheckManager>().DefineChef(player as Chef);
        }

        player.DefineInitialControlScheme(GameplayManager.instance.lastScreenControlScheme);
        currentControlScheme = GameplayManager.instance.lastScreenControlScheme;
        GameplayUIManager.instance.UpdateControlScheme();
    }

    public List<CollectedMaterialInfo> GetMaterialsForExtraChest() {
        // Copies every non-boss entry, Design and Recipe included, with Instantiate so that the
        // returned info objects are separate copies. Each amount is 20% rounded down: 12 gives 2
        // and 4 gives 0, and zero-amount entries are still added.
        List<CollectedMaterialInfo> tempCollectedMaterialsList = new List<CollectedMaterialInfo>();

        for (int i = 0; i < materialsForWinning.Count; i++)
        {
            if (!materialsForWinning[i].materialInfo.isBossMaterial)
            {
                CollectedMaterialInfo tempCollected = new CollectedMaterialInfo();
                tempCollected.materialInfo = Instantiate(materialsForWinning[i].materialInfo);
                tempCollected.amount = Mathf.FloorToInt(materialsForWinning[i].amount * 0.2f);
                tempCollectedMaterialsList.Add(tempCollected);
            }
        }

        return tempCollectedMaterialsList;
    }

    /// <summary>
    /// Uses a stricter filter than the extra chest by also excluding Design and Recipe entries, and
    /// takes 10% rounded down. For example, 25 gives 2 and 9 gives 0.
    /// </summary>
    public List<CollectedMaterialInfo> GetStageMaterialsForExtraLevel()
    {
        List<CollectedMaterialInfo> tempCollectedMaterialsList = new List<CollectedMaterialInfo>();

        for (int i = 0; i < materialsForWinning.Count; i++)
        {
            if (!materialsForWinning[i].materialInfo.isBossMaterial
                && materialsForWinning[i].materialInfo.materialType != MaterialType.Design
                && materialsForWinning[i].materialInfo.materialType != MaterialType.Recipe)
            {
                CollectedMaterialInfo tempCollected = new CollectedMaterialInfo();
                tempCollected.materialInfo = Instantiate(materialsForWinning[i].materialInfo);
                tempCollected.amount = Mathf.FloorToInt(materialsForWinning[i].amount * 0.1f);
                tempCollectedMaterialsList.Add(tempCollected);
            }
        }

        return tempCollectedMaterialsList;
    }

    public int GetGoldAmountForExtraChest() {
        // Takes 5% and rounds up, so 150 gives 8 (from 7.5), any positive amount gives at least 1,
        // and 0 gives 0.
        return Mathf.CeilToInt(amountOfGoldForWinning * 0.05f);
    }

    public bool IsCharacterBeingControlledByGamedpad() {
        return player.IsBeingControlledByGamepad();
    }

    public Vector3 GetCrosshairPosition() {
        return gamepadCrosshairSprite.transform.position;
    }

    /// <summary>
    /// Reads the scheme PlayerInput currently reports and stores it in GameplayManager, so the next
    /// stage's SpawnCharacter starts with it.
    /// </summary>
    public void UpdateControlScheme() {
        currentControlScheme = playerInput.currentControlScheme;
        GameplayManager.instance.lastScreenControlScheme = currentControlScheme;
        GameplayUIManager.instance.UpdateControlScheme();
    }

    public void StartWaves() {
        // Replaces the waveManager field itself, so every later forwarding call and the blessing
        // step at the end of Start use the test manager.
        if (isTestMode) {
            waveManager = testWaveManager;
        }

        waveManager.StartWaves(player);
    }

    public void SpawnSpecificEnemy(GameObject enemyPrefab) {
        waveManager.SpawnNewEnemy(enemyPrefab);
    }

    public void SpawnSpecificEnemyAtLocation(GameObject enemyPrefab, Vector3 position) {
        waveManager.SpawnNewEnemyAtLocation(enemyPrefab, position);
    }

    public List<GameObject> GetMaterialToDrop() {
        List<GameObject> materialsToDrop = new List<GameObject>();

        foreach(MaterialDropInfo materialDropInfo in stageMaterials) {
            // Each entry is rolled independently, so one call can return zero, one or several
            // prefabs. A dropChance of 0.3 passes about 30% of the time, and 1 or more always
            // passes.
            if (Random.Range(0f, 1f) <= materialDropInfo.dropChance) {
                materialsToDrop.Add(materialDropInfo.materialPrefab);
            }
        }

        return materialsToDrop;
    }

    public bool ShouldDropHealing() {
        if (Random.Range(0f, 1f) <= healingDropChance) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// No upper bound is applied here.
    /// </summary>
    public void IncreaseHealingDropChance(float amount) {
        healingDropChance += amount;
    }

    public void DecreaseHealingDropChance(float amount) {
        healingDropChance -= amount;
        
        if (healingDropChance < 0) {
            healingDropChance = 0;
        }
    }

    public void IncreaseMaterialDropChance(float amount) {
        foreach(MaterialDropInfo materialDropInfo in stageMaterials) {
            materialDropInfo.IncreaseDropChance(amount);
        }
    }

    /// <summary>
    /// Returns the value from before the increment: the first call gives 0 and the second gives 1.
    /// Callers past the end of stageChests get indexes that SpawnChest ignores.
    /// </summary>
    public int GetChestIndex() {
        int tempIndex = currentChestIndex;
        currentChestIndex += 1;
        return tempIndex;
    }

    public void SpawnChest(int index, Transform bossTransform) {
        // Indexes past the end of the list are ignored, so bosses beyond the chest count drop
        // nothing here.
        if(index >= stageChests.Count) {
            return;
        }

        stageChests[index].gameObject.SetActive(true);
        stageChests[index].transform.position = bossTransform.position;
    }

    public void SpawnEndOfStageChest(Transform bossTransform) {
        endOfStageChest.gameObject.SetActive(true);
        endOfStageChest.transform.position = bossTransform.position;
    }

    public void RepositionEnemy(Transform enemyTransform) {
        waveManager.RepositionEnemy(enemyTransform);
    }

    /// <summary>
    /// The food system reacts to the death before the wave manager counts it toward stage
    /// progression.
    /// </summary>
    public void NotifyEnemyDeath(Enemy enemy, bool doesNotCountTowardsStageProgression) {
        FoodSystemManager.instance.ReactToEnemyDeath(enemy);
        waveManager.NotifyEnemyDeath(doesNotCountTowardsStageProgression);
    }

    public void NotifyFinalBossEnemyDeath(Transform bossTransform) {
        waveManager.NotifyLastBossDeath(bossTransform);
    }

    public void NotifyAreaBossEnemyDeath() {
        waveManager.NotifyAreaBossDeath();
    }

    public void PrepareCharacterForEvent() {
        player.PrepareCharacterForEvent();
    }

    public void ReactivateCharacter()
    {
        player.ReactivateCharacter();
    }

    public void KillAllEnemies()
    {
        // Sweeps a 1000-unit circle around the player on the Enemy and EnemyBoss layers. It
        // affects only colliders that also carry an Enemy component.
        Collider2D[] enemiesHit = Physics2D.OverlapCircleAll(player.transform.position, 1000f, LayerMask.GetMask("Enemy", "EnemyBoss"));
        foreach (Collider2D collider in enemiesHit)
        {
            if (collider != null)
            {
                Enemy enemy = collider.GetComponent<Enemy>();
                if (enemy != null)
                {
                    enemy.ProcessStageEndDeath();
                }
            }
        }

        // Field events are switched off and destroyed. They are switched back on in area boss mode
        // only on an area boss stage, outside Explorer difficulty. The difficulty here is read
        // from SaveStateManager rather than GameplayManager.
        if (fieldEventManager != null)
        {
            fieldEventManager.ToggleActivation(false);
            fieldEventManager.DestroyAllEvents();

            if (SaveStateManager.instance.LoadDifficultySetting() != DifficultySetting.Explorer && waveManager.isAreaBossStage) 
            {
                fieldEventManager.ActivateAreaBossMode();
                fieldEventManager.ToggleActivation(true);
            }
        }
    }

    public bool IsStageEnding() {
        return isStageEnding;
    }

    public bool IsLastBossDead() {
        return isLastBossDead;
    }

    public void AreaBossSpawnAnimationFinished() {
        waveManager.AreaBossSpawnAnimationFinished();
    }

    public void AreaBossDeathAnimationFinished() {
        waveManager.AreaBossDeathAnimationFinished();
    }

    public void StartStageEnd() {
        // The first call wins; later calls return before collectables, exits or UI are touched
        // again.
        if (isStageEnding) {
            return;
        }

        isStageEnding = true;

        collectablesManager.ProcessEndOfStage();

        player.isInGobMode = true;

        OpenExits();

        GameplayUIManager.instance.StartStageEnd();
    }

    public void FinishStage(int exitIndex, bool isSecretExit) {
        // The result UI is shown and the completed stage recorded at every difficulty. Explorer
        // skips the save, the stat, the blessing reaction, post-run gathering, the merchant rolls
        // and the buff check.
        BlessingSystemManager.instance.SetInsideBattleStatus(false);

        musicManager.StopStageMusic();
        musicManager.PlayVictoryChime();

        GameplayUIManager.instance.ShowEndOfStageUI(player.GetCollectedMaterialInfo(), player.GetCollectedGold());
        GameplayManager.instance.SetCompletedStage(exitIndex, isSecretExit);

        if (GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Explorer)
        {
            SaveStateManager.instance.SaveStageCompleteCharacterState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex(),
                                                      player.characterClass, GameplayManager.instance.GetCurrentDifficultySetting());
            SteamStatsManager.instance.SetStageWinStat(GameplayManager.instance.GetChosenStage());
            BlessingSystemManager.instance.ReactToStageEnd(true);
            WoodcuttingSystemManager.instance.GatherMaterialsAfterRun();
            FishingSystemManager.instance.GatherMaterialsAfterRun();
            FinancingSystemManager.instance.YieldGoldAfterRun();
            FarmingSystemManager.instance.GatherMaterialsAfterRun();
            GameplayManager.instance.CheckMerchantChance();
            GameplayManager.instance.CheckShipMerchantChance();
            GameplayManager.instance.SetStageBuffsCheck(true);
        }

        player.ProcessEndOfStage();
    }

    /// <summary>
    /// Waves stop before the fail UI is shown.
    /// </summary>
    public void FailStage() {
        BlessingSystemManager.instance.SetInsideBattleStatus(false);
        characterIsDead = true;
        GameplayManager.instance.hasCompletedStage = false;

        waveManager.StopWaves();

        if (loseEverythingCollected) {
            // Gold is removed before the fail UI reads it, so with this flag the screen shows the
            // collected gold as 0.
            player.DecreaseGoldAmount(player.GetCollectedGold());
        }

        GameplayUIManager.instance.ShowStageFailUI(player.GetCollectedMaterialInfo(), player.GetCollectedGold());

        // Gathering and the blessing reaction happen only if the stage ran past the gathering
        // delay. The merchant rolls and the buff check below always run on failure.
        if (isGatheringActive)
        {
            BlessingSystemManager.instance.ReactToStageEnd(false);
            WoodcuttingSystemManager.instance.GatherMaterialsAfterRun();
            FishingSystemManager.instance.GatherMaterialsAfterRun();
            FinancingSystemManager.instance.YieldGoldAfterRun();
            FarmingSystemManager.instance.GatherMaterialsAfterRun();
        }

        GameplayManager.instance.CheckMerchantChance();
        GameplayManager.instance.CheckShipMerchantChance();
        GameplayManager.instance.SetStageBuffsCheck(true);

        player.ProcessEndOfStage();
    }

    public void PlayLoseChime() {
        musicManager.PlayLoseChime();
    }

    public void PerformDeathTransition() {
        sceneTransitionManager.PerformDeathTransition();
    }

    public void OpenExits() {
        foreach(StageExit stageExit in stageExits) {
            stageExit.OpenExit();
        }

        areExitsOpen = true;
    }

    /// <summary>
    /// The isChangingScene guard makes this a one-shot call; music is stopped before the flag is
    /// set and the coroutine begins.
    /// </summary>
    public void EndStage() {
        if (isChangingScene) {
            return;
        }

        SaveSkillAutoSettings();

        musicManager.StopChime();
        musicManager.StopStageMusic();

        isChangingScene = true;

        // On an area boss stage whose saved state is not ExitsMissing, the stage is saved as
        // Completed and the game returns to area select. Otherwise the saved area state decides:
        // unless it is Completed or ExitsMissing, the area counts as completed and the game goes
        // to area select; if not, it goes back to stage select.
        if (GameplayManager.instance.isAreaBossStage) {
            if (SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex()) != (int) StageState.ExitsMissing) {
                SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex(), StageState.Completed);
                GameplayManager.instance.hasCompletedArea = true;

                StartCoroutine(GoBackToAreaSelect());
            } else {
                StageState tempAreaState = (StageState) SaveStateManager.instance.LoadAreaState(GameplayManager.instance.GetChosenAreaIndex());

                if (tempAreaState != StageState.Completed && tempAreaState != StageState.ExitsMissing) {
                    GameplayManager.instance.hasCompletedArea = true;
                    StartCoroutine(GoBackToAreaSelect());
                } else {
                    StartCoroutine(GoBackToStageSelect());
                }

            }
        } else if (isSecretLastStage) {
            // A secret last stage follows the same ExitsMissing test and also hands
            // GameplayManager the secret area index before returning to area select.
            if (SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex()) != (int)StageState.ExitsMissing) {
                SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex(), StageState.Completed);
                GameplayManager.instance.hasCompletedArea = true;
                GameplayManager.instance.hasCompletedSecretLastStage = true;
                GameplayManager.instance.secretAreaIndexToOpen = secretAreaIndexToOpen;

                StartCoroutine(GoBackToAreaSelect());
            } else {
                StartCoroutine(GoBackToStageSelect());
            }
        } else {
            StartCoroutine(GoBackToStageSelect());
        }
    }

    public void StartStageMusic() {
        musicManager.StartStageMusic();
    }

    public void StopStageMusic() {
        musicManager.StopStageMusic();
    }

    public void PlayLastBossDeathEffect(Transform bossPrefab) {
        StopStageMusic();
        musicManager.PlayLastBossDeathEffect(bossPrefab);
        // The flag is set after the death effect starts and is exposed through IsLastBossDead.
        isLastBossDead = true;
    }

    public void PauseStageMusic() {
        musicManager.PauseStageMusic();
    }

    public void ResumeStageMusic() {
        musicManager.ResumeStageMusic();
    }

    public void RetryStage() {
        if (isChangingScene) {
            return;
        }

        // Retrying is refused once exits are open, so the player cannot reload a stage they can
        // already leave.
        if (areExitsOpen) {
            return;
        }

        BlessingSystemManager.instance.SetInsideBattleStatus(false);
        SaveSkillAutoSettings();
        GameplayUIManager.instance.StopPauseSnapshot();

        isChangingScene = true;

        musicManager.StopStageMusic();
        musicManager.StopChime();

        StartCoroutine(ReloadStage());
    }

    public void ExitStage() {
        if (isChangingScene) {
            return;
        }

        BlessingSystemManager.instance.SetInsideBattleStatus(false);
        SaveSkillAutoSettings();
        GameplayUIManager.instance.StopPauseSnapshot();

        musicManager.StopStageMusic();
        musicManager.StopChime();

        isChangingScene = true;

        StartCoroutine(GoBackToStageSelect());
    }

    public void PauseGame() {
        // Setting timeScale to 0 also stalls the gathering timer in Update. Each scene-loading
        // coroutine sets it back to 1 before loading.
        Time.timeScale = 0f;
        player.PauseGame(true);
    }

    public void UnpauseGame() {
        Time.timeScale = 1f;
        player.PauseGame(false);
    }

    private void SaveSkillAutoSettings() {
        // Skill auto settings are saved for the chosen class only when the auto-between-runs
        // setting is off.
        if (!SettingsManager.instance.LoadAutoBetweenRunsSetting()) {
            SettingsManager.instance.SaveSkillsAutoSetting(GameplayUIManager.instance.GetSkillIndicators(),
                                                            GameplayManager.instance.GetChosenClass());
        }
    }

    private void CheckForBuff() {
        StageBuff tempStageBuff = GameplayManager.instance.GetCurrentStageBuff();

        // Any buff without a case, including none, leaves all values unchanged.
        switch (tempStageBuff) {
            default:
                return;

            case StageBuff.Gold:
                // Doubles winning gold and every chest's gold, so a chest with 50 gold holds 100;
                // GetStageGoldModifier then reports 2.
                amountOfGoldForWinning *= 2;
                stageGoldModifier = 2f;

                for (int i = 0; i < stageChests.Count; i++) {
                    stageChests[i].GetComponent<Chest>().goldAmount *= 2;
                }
                return;

            case StageBuff.Material:
                // Doubles every reward amount, bosses and designs included, and every drop chance,
                // so 0.2 becomes 0.4.
                for (int i = 0; i < materialsForWinning.Count; i++) {
                    materialsForWinning[i].amount *= 2;
                }

                for (int i = 0; i < stageMaterials.Count; i++) {
                    stageMaterials[i].dropChance *= 2f;
                }
                return;

            case StageBuff.Field:
                if (fieldEventManager != null)
                {
                    fieldEventManager.IncreaseFieldMaterialsSpawnChance(0.5f);
                }
                return;

        }
    }

    private void AdaptForDifficultySetting() {
        DifficultySetting difficultySetting = GameplayManager.instance.GetCurrentDifficultySetting();

        // A setting without a case leaves every value as the buff step left it.
        switch (difficultySetting) {
            case DifficultySetting.Explorer:
                // Explorer ends waves and starts the stage end at once, which opens the exits
                // during Start.
                waveManager.FinishForExplorerMode();
                StartStageEnd();
                return;

            case DifficultySetting.Easy:
                for (int i = 0; i < stageChests.Count; i++)
                {
                    Chest tempChest = stageChests[i].GetComponent<Chest>();
                    // Easy keeps 30% rounded down, so 100 gold becomes 30 and 3 becomes 0.
                    tempChest.goldAmount = Mathf.FloorToInt(tempChest.goldAmount * 0.3f);
                }
                amountOfGoldForWinning = Mathf.FloorToInt(amountOfGoldForWinning * 0.3f);

                for (int i = materialsForWinning.Count - 1; i >= 0; i--)
                {
                    // Entries are floored to 30% but kept at a minimum of 1. For example, 10
                    // becomes 3, and 2 becomes 0 and is then raised to 1.
                    materialsForWinning[i].amount = Mathf.FloorToInt(materialsForWinning[i].amount * 0.3f);

                    if (materialsForWinning[i].amount <= 0)
                    {
                        materialsForWinning[i].amount = 1;
                    }
                }

                for (int i = 0; i < stageMaterials.Count; i++)
                {
                    // Halves each drop chance, so 0.4 becomes 0.2.
                    stageMaterials[i].dropChance /= 2f;
                }

                if (fieldEventManager != null)
                {
                    fieldEventManager.DecreaseFieldMaterialsSpawnChance(0.5f);
                }
                break;

            case DifficultySetting.Hard:
                for (int i = 0; i < stageChests.Count; i++)
                {
                    Chest tempChest = stageChests[i].GetComponent<Chest>();
                    // Hard adds 50% rounded down, so 45 gold becomes 67.
                    tempChest.goldAmount = Mathf.FloorToInt(tempChest.goldAmount * 1.5f);
                }
                amountOfGoldForWinning = Mathf.FloorToInt(amountOfGoldForWinning * 1.5f);

                // Only plain Material rewards grow on Hard; Design, Recipe and boss entries keep
                // their base amount. E.g. 5 becomes 7 (floor of 7.5).
                for (int i = 0; i < materialsForWinning.Count; i++)
                {
                    if (materialsForWinning[i].materialInfo.materialType == MaterialType.Material) 
                    {
                        materialsForWinning[i].amount = Mathf.FloorToInt(materialsForWinning[i].amount * 1.5f);                    
                    }                   
                }

                // Drop chances grow by half, so 0.4 becomes 0.6, and values can go above 1.
                for (int i = 0; i < stageMaterials.Count; i++)
                {
                    stageMaterials[i].dropChance *= 1.5f;
                }

                if (fieldEventManager != null)
                {
                    fieldEventManager.SetAgressiveInitialSpawnDelay(30f);
                    fieldEventManager.IncreaseFieldMaterialsSpawnChance(0.5f);
                }
                break;

            case DifficultySetting.Malignous:
                // Malignous doubles chest gold and winning gold exactly; the floor has no effect
                // on whole numbers.
                for (int i = 0; i < stageChests.Count; i++)
                {
                    Chest tempChest = stageChests[i].GetComponent<Chest>();
                    tempChest.goldAmount = Mathf.FloorToInt(tempChest.goldAmount * 2f);
                }
                amountOfGoldForWinning = Mathf.FloorToInt(amountOfGoldForWinning * 2f);

                // As on Hard, only plain Material entries are doubled; Design, Recipe and other
                // types keep their amount.
                for (int i = 0; i < materialsForWinning.Count; i++)
                {
                    if (materialsForWinning[i].materialInfo.materialType == MaterialType.Material)
                    {
                        materialsForWinning[i].amount = Mathf.FloorToInt(materialsForWinning[i].amount * 2f);
                    }
                }

                for (int i = 0; i < stageMaterials.Count; i++)
                {
                    stageMaterials[i].dropChance *= 2f;
                }

                if (fieldEventManager != null)
                {
                    fieldEventManager.SetAgressiveInitialSpawnDelay(60f);
                    fieldEventManager.IncreaseFieldMaterialsSpawnChance(1f);
                }

                //Change Post-Processing to make stage more disorienting
                postProcessVolume.profile.TryGet<Vignette>(out vignette);
                // These values are written into the Vignette override fetched from the volume's
                // profile.
                vignette.color.value = new Color(85f / 255f, 6f / 255f, 192f / 255f, 1);
                vignette.center.value = new Vector2(0.5f, 0.47f);
                vignette.intensity.value = 0.45f;
                vignette.smoothness.value = 1f;
                break;
        }
    }

    public float GetStageGoldModifier() {
        return stageGoldModifier;
    }

    public bool IsCharacterDead() {
        return characterIsDead;
    }

    public SpecialHazardIndicator GetSpecialHazardIndicator() {
        return specialhazardIndicator;
    }

    public void TogglePixelPerfectSetting() {
        mainCamera.gameObject.GetComponent<PixelPerfectSettingChecker>().CheckPixelPerfectSetting();
    }

    private void AddStageStatsManager() {
        // Each class and its God or Goddess variant share one stats manager type. A class without
        // a case leaves stageStatsManager at its inspector value.
        switch (player.characterClass) {
            case CharacterClass.Chef:
                stageStatsManager = gameObject.AddComponent<ChefStageStatsManager>();
                break;

            case CharacterClass.Sculptor:
                stageStatsManager = gameObject.AddComponent<SculptorStageStatsManager>();
                break;

            case CharacterClass.Seamstress:
                stageStatsManager = gameObject.AddComponent<SeamstressStageStatsManager>();
                break;

            case CharacterClass.Fisherman:
                stageStatsManager = gameObject.AddComponent<FishermanStageStatsManager>();
                break;

            case CharacterClass.ChefGod:
                stageStatsManager = gameObject.AddComponent<ChefStageStatsManager>();
                break;

            case CharacterClass.SculptorGod:
                stageStatsManager = gameObject.AddComponent<SculptorStageStatsManager>();
                break;

            case CharacterClass.SeamstressGoddess:
                stageStatsManager = gameObject.AddComponent<SeamstressStageStatsManager>();
                break;

            case CharacterClass.Lumberjack:
                stageStatsManager = gameObject.AddComponent<LumberjackStageStatsManager>();
                break;

            case CharacterClass.LumberjackGod:
                stageStatsManager = gameObject.AddComponent<LumberjackStageStatsManager>();
                break;

            case CharacterClass.Farmer:
                stageStatsManager = gameObject.AddComponent<FarmerStageStatsManager>();
                break;

            case CharacterClass.FarmerGoddess:
                stageStatsManager = gameObject.AddComponent<FarmerStageStatsManager>();
                break;

            case CharacterClass.FishermanGod:
                stageStatsManager = gameObject.AddComponent<FishermanStageStatsManager>();
                break;

            case CharacterClass.Blacksmith:
                stageStatsManager = gameObject.AddComponent<BlacksmithStageStatsManager>();
                break;

            case CharacterClass.BlacksmithGod:
                stageStatsManager = gameObject.AddComponent<BlacksmithStageStatsManager>();
                break;

            case CharacterClass.Alchemist:
                stageStatsManager = gameObject.AddComponent<AlchemistStageStatsManager>();
                break;

            case CharacterClass.AlchemistGoddess:
                stageStatsManager = gameObject.AddComponent<AlchemistStageStatsManager>();
                break;

            default:
                break;
        }
    }

    private void CheckMaterialsForWinning()
    {
        // The loop runs backwards so that RemoveAt does not shift entries that are still
        // unvisited.
        for (int i = materialsForWinning.Count - 1; i >= 0 ; i--)
        {
            if (materialsForWinning[i].materialInfo.materialType == MaterialType.Design)
            {
                // Design entries are cast to CollectibleDesign and dropped once their statue is
                // discovered.
                CollectibleDesign tempCollectibleDesign = materialsForWinning[i].materialInfo as CollectibleDesign;
                if (SaveStateManager.instance.IsStatueDiscovered(tempCollectibleDesign.designToDiscoverID))
                {
                    materialsForWinning.RemoveAt(i);
                }
            }
            else if (materialsForWinning[i].materialInfo.materialType == MaterialType.Recipe)
            {
                // Recipe entries are cast to CollectibleRecipe and dropped once their recipe is
                // discovered.
                CollectibleRecipe tempCollectibleRecipe = materialsForWinning[i].materialInfo as CollectibleRecipe;
                if (SaveStateManager.instance.IsRecipeDiscovered(tempCollectibleRecipe.recipeToDiscoverID))
                {
                    materialsForWinning.RemoveAt(i);
                }
            }
        }
    }

    public bool DoesStageHasObtainableMaterials() {
        return stageHasObtainableMaterials;
    }



    /// <summary>
    /// Waits for the fade to finish and restores timeScale, which a pause may have left at 0. It
    /// then loads the chosen area scene, or the localization QA scene in localization mode.
    /// </summary>
    IEnumerator GoBackToStageSelect()
    {
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        Time.timeScale = 1f;

        if (isLocalizationMode)
        {
            SceneManager.LoadScene("CharacterLocalizationQA", LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene(GameplayManager.instance.GetChosenArea(), LoadSceneMode.Single);
        }
    }

    /// <summary>
    /// Follows the same fade-then-load order, but always loads the AreaSelection scene.
    /// </summary>
    IEnumerator GoBackToAreaSelect()
    {
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        Time.timeScale = 1f;

        SceneManager.LoadScene("AreaSelection", LoadSceneMode.Single);
    }

    /// <summary>
    /// Reloads the chosen stage scene from scratch after the fade, so every field here starts again
    /// from its scene values.
    /// </summary>
    IEnumerator ReloadStage()
    {
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        Time.timeScale = 1f;

        SceneManager.LoadScene(GameplayManager.instance.GetChosenStage(), LoadSceneMode.Single);
    }
}
