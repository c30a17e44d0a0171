using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Cage for a player who has no live instance but still has lives. Static fields tie all cages in
/// the scene together. Only one cage is shown at a time. The first cage to run Start (the manager)
/// picks which cage may draw the indicator. Shooting the cage to zero health spawns the caged
/// player where the caged figure was drawn.
/// </summary>
public class PlayerCage : MonoBehaviour
{
    /// <summary>
    /// Shared by every cage. Player.SetPlayerCaged sets it, and Hit and OnDestroy set it back to
    /// false. Both the nearest-cage search in Update and the indicator drawing in LateUpdate run
    /// only while it is true.
    /// </summary>
    public static bool playerCaged = false;
    /// <summary>
    /// Number of cages currently shown. OnTriggerEnter2D only shows a cage while this is zero, so
    /// at most one cage is visible at once. ShowCage and HideCage only change it when the sprite's
    /// enabled state actually flips, so repeated shows or hides do not make the count drift.
    /// </summary>
    public static int playerCagesVisible = 0;
    /// <summary>
    /// Static, so it outlives the scene unless OnDestroy clears it. Order matters here: the entry
    /// added first is the manager.
    /// </summary>
    public static List<PlayerCage> playerCages = new List<PlayerCage>();                                                                                            //a static list containing all PlayerCages currently crated in the scene.

    [Header("Player Cage Settings")]
    public bool underWater;
    public Player.PlayerNumber cagedPlayerNumber;
    [Header("Health Settings")]
    public float maxHeathCount = 3f;
    public float healthCount;
    [Header("Hit Flash Settings")]
    public SpriteRenderer spriteRenderer;
    protected Material defaultMaterial;
    public Material flashMaterial;
    public float flashDuration = 0.05f;
    [Header("Player Prefabs")]
    public Player player01Prefab;
    public Player player02Prefab;
    public Player player03Prefab;
    [Header("Caged Players")]
    public ColorSwap player01Caged;
    public ColorSwap player02Caged;
    public ColorSwap player03Caged;
    [Header("Cage Indicator Settings")]
    public bool showIndicator;
    public LayerMask raycastTargetLayer;
    public SpriteRenderer indicatorRenderer;
    public Transform indicatorTransform;

    /// <summary>
    /// Only the manager runs the nearest-cage search, so the search happens once per interval
    /// rather than once per cage.
    /// </summary>
    private bool isManager;                                                                                                                                         //define whether this PlayerCage is the manager (a.k.a the first PlayerCage that was added to the playerCages list) or not.
    private bool isInsideActivator;
    private bool isVisible;
    private BoxCollider2D boxCollider;
    private Vector3 rayOrigin;
    private Vector3 rayDirection;
    private float rayDistance = 1024f;
    /// <summary>
    /// Seconds between nearest-cage searches, so the choice of indicator can lag camera movement by
    /// up to this long.
    /// </summary>
    private float timeBetweenDistanceChecks = 1f;
    private float timeForNextDistanceCheck;

    private void Start()                                                                                                                                            //called during initialization.
    {
        // Every cage resets the shared count on Start. Each cage then hides itself without
        // decrementing, so the count starts at zero to match.
        playerCagesVisible = 0;                                                                                                                                     //reset the value of playerCagesVisible.
        // Leftover static state from an earlier scene would make this false. OnDestroy clears the
        // list so that the first cage of a new scene becomes the manager.
        if (playerCages.Count == 0)                                                                                                                                 //check if playerCages is empty -> meaning this is the first playerCages instance there is in the scene.
        {
            isManager = true;                                                                                                                                       //mark this playerCages instance as the manager.
        }
        playerCages.Add(item: this);                                                                                                                                //add this playerCages instance to the playerCages list.
        boxCollider = GetComponent<BoxCollider2D>();                                                                                                                //get references to components.
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (spriteRenderer)
        {
            defaultMaterial = spriteRenderer.material;
        }
        healthCount = maxHeathCount;                                                                                                                                //initialize variables.
        // The count was just reset, so this hide must not decrement it. HideCage does nothing if
        // the sprite is already disabled.
        HideCage(decrementVisibleCagesCount: false);                                                                                                                //hide the cage.
        HideCagedPlayers();                                                                                                                                         //hide caged players.
    }
    private void Update()                                                                                                                                           //called once per frame.
    {
        if (isManager &&                                                                                                                                            //check if this playerCages instance is the manager.
            playerCaged)                                                                                                                                            //cages have been activated.
        {
            // The timer counts down and then has the interval added back, so any overshoot carries
            // into the next period. With an interval of 1 and the timer at -0.02, the next search
            // comes 0.98 seconds later.
            if (timeForNextDistanceCheck > 0f)                                                                                                                      //check with timer to avoid checking one time per frame.
            {
                timeForNextDistanceCheck -= Time.deltaTime;
            }
            else
            {
                timeForNextDistanceCheck += timeBetweenDistanceChecks;                                                                                              //update timer.
                // All indicators are cleared before the search. That way exactly one cage, the
                // nearest, keeps showIndicator set, and LateUpdate hides the renderer on every
                // other cage.
                foreach (var playerCage in playerCages)                                                                                                             //turn off all indicators.
                {
                    playerCage.showIndicator = false;
                    playerCage.indicatorRenderer.enabled = false;
                }
                float shortestDistance = float.MaxValue;                                                                                                            //initialize variables.
                float currentDistance = float.MaxValue;
                PlayerCage nearestCage = null;
                foreach (PlayerCage playerCage in playerCages)                                                                                                      //iterate through all PlayerCage instances in the scene.
                {
                    // Squared distance ranks cages the same as true distance without a square
                    // root. Because the comparison below is strict, the earlier cage in the list
                    // wins a tie.
                    currentDistance = (playerCage.transform.position - CameraFollow.instance.transform.position).sqrMagnitude;                                     //calculate the squared distance between this PlayerCage and the camera.
                    if (currentDistance < shortestDistance)                                                                                                         //check if this distance is shorter than the shortest distance.
                    {
                        shortestDistance = currentDistance;                                                                                                         //update the shortest distance.
                        nearestCage = playerCage;                                                                                                                   //get a reference to the nearest PlayerCage.
                    }
                }
                // nearestCage stays null when playerCages is empty.
                if (nearestCage)                                                                                                                                    //check if a PlayerCage instance was found.
                {
                    nearestCage.showIndicator = true;                                                                                                               //set showIndicator to true on the nearest PlayerCage instance.
                }
            }
        }
    }
    private void LateUpdate()                                                                                                                                       //called once per frame after all the Update and LateUpdate methods are called.
    {
        // While the cage overlaps an Activator trigger its indicator is always off. The indicator
        // is only drawn for the nearest cage while it is outside one.
        if (isInsideActivator)                                                                                                                                      //check if player has activated cages.
        {
            if (indicatorRenderer.enabled)                                                                                                                          //turn off indicator.
            {
                indicatorRenderer.enabled = false;
            }
        }
        else                                                                                                                                                        //player has not activated cages.
        {
            if (playerCaged &&                                                                                                                                      //check if cages have been activated.
                showIndicator)                                                                                                                                      //check if this playerCages instance can show its indicator.
            {
                // The ray starts 1.5 units above the cage pivot and points at the camera. Only the
                // direction of rayDirection is used; the cast length is rayDistance (1024). The
                // first collider on raycastTargetLayer decides where the indicator goes.
                rayOrigin = transform.position + Vector3.up * 1.5f;                                                                                                 //update ray origin and direction.
                rayDirection = CameraFollow.instance.transform.position - rayOrigin;
                RaycastHit2D hit = Physics2D.Raycast(origin: rayOrigin,                                                                                             //perform a raycast against the level collider.
                    direction: rayDirection.normalized,
                    distance: rayDistance,
                    layerMask: raycastTargetLayer);
                if (hit)                                                                                                                                            //check if a collider was hit.
                {
                    // The ray stops at the first collider it meets. So a tagged collider in front
                    // hides the indicator even if a level collider lies behind it.
                    if (hit.collider.CompareTag("Ignore Indicator Raycast"))                                                                                        //check if raycast target has a tag we want to ignore.
                    {
                        indicatorRenderer.enabled = false;                                                                                                          //hide indicator (indicator will stay hidden until we hit the level collider).
                    }
                    else                                                                                                                                            //raycast target does not have a tag that we want to ignore.
                    {
                        indicatorRenderer.enabled = true;                                                                                                           //show indicator.
                        indicatorTransform.position = hit.point;                                                                                                    //move indicator transform to raycast hit point.
                    }
                }
                else                                                                                                                                                //no collider was hit -> there is no vision on the cage.
                {
                    indicatorRenderer.enabled = false;                                                                                                              //hide indicator.
                }
            }
            else                                                                                                                                                    //cages have not been activated or this playerCages instance cannot show its indicator.
            {
                if (indicatorRenderer.enabled)                                                                                                                      //turn off indicator.
                {
                    indicatorRenderer.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Health is clamped at zero, so extra damage is not carried over. With maxHeathCount 3 and
    /// damage 1 per hit, health goes 3, 2, 1, 0, and the third hit opens the cage.
    /// </summary>
    public void Hit(float damage)                                                                                                                                   //called when cage receives damage.
    {
        healthCount = Mathf.Max(0f, (healthCount - damage));                                                                                                        //reduce health count by damage count.
        if (healthCount == 0f)                                                                                                                                      //check if cage is destroyed.
        {
            // Cleared before spawning, so every cage stops its indicator logic on the same frame.
            playerCaged = false;                                                                                                                                    //cage no longer activated.
            if (cagedPlayerNumber == Player.PlayerNumber.One)                                                                                                       //check if player one cage.
            {
                Player freedPlayer;                                                                                                                                 //instantiate and initialize player.
                // Selected character maps to a prefab: 1 uses player01Prefab, 2 uses
                // player02Prefab, and any other value falls through to player03Prefab. The spawn
                // point is the matching caged figure's position.
                if (GameController.player01SelectedChar == 1)                                                                                                       //check if player 01 selected character 01.
                {
                    freedPlayer = Instantiate(original: player01Prefab,                                                                                             //instantiate player 01 prefab.
                        position: player01Caged.transform.position,                                                                                                 //use caged player position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                else if (GameController.player01SelectedChar == 2)                                                                                                  //check if player 01 selected character 02.
                {
                    freedPlayer = Instantiate(original: player02Prefab,                                                                                             //instantiate player 01 prefab.
                        position: player02Caged.transform.position,                                                                                                 //use caged player position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                else                                                                                                                                                //player 01 selected character 03.
                {
                    freedPlayer = Instantiate(original: player03Prefab,                                                                                             //instantiate player 01 prefab.
                        position: player03Caged.transform.position,                                                                                                 //use caged player position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                // True only in scene Level_03_03; in every other scene the freed player spawns
                // with checkForSmash false.
                freedPlayer.checkForSmash = GameController.instance.currentScene == Globals.SceneName.Level_03_03;                                                  //enable this flag in the fight against smashmothers, which will cause the player to be hurt if hit by a smashmother.
                freedPlayer.isSwimming = underWater;                                                                                                                //put player into swimming mode on play-mode if the cage is under water.
                freedPlayer.playerNumber = cagedPlayerNumber;                                                                                                       //set player number.
                // The freed player starts recovering with the full recoveringTime.
                freedPlayer.recovering = true;                                                                                                                      //set player as recovering.
                freedPlayer.recoveringTimeLeft = freedPlayer.recoveringTime;                                                                                        //initialize recoveringTimeLeft.
            }
            else if (cagedPlayerNumber == Player.PlayerNumber.Two)                                                                                                  //check if player two cage.
            {
                Player freedPlayer;                                                                                                                                 //instantiate and initialize player.
                if (GameController.player02SelectedChar == 1)                                                                                                       //check if player 02 selected character 01.
                {
                    freedPlayer = Instantiate(original: player01Prefab,                                                                                             //instantiate player 02 prefab.
                        position: player01Caged.transform.position,                                                                                                 //use caged player position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                else if (GameController.player02SelectedChar == 2)                                                                                                  //check if player 02 selected character 02.
                {
                    freedPlayer = Instantiate(original: player02Prefab,                                                                                             //instantiate player 02 prefab.
                        position: player02Caged.transform.position,                                                                                                 //use caged player position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                else                                                                                                                                                //player 02 selected character 03.
                {
                    freedPlayer = Instantiate(original: player03Prefab,                                                                                             //instantiate player 02 prefab.
                        position: player03Caged.transform.position,                                                                                                 //use caged player position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                freedPlayer.checkForSmash = GameController.instance.currentScene == Globals.SceneName.Level_03_03;                                                  //enable this flag in the fight against smashmothers, which will cause the player to be hurt if hit by a smashmother.
                freedPlayer.isSwimming = underWater;                                                                                                                //put player into swimming mode on play-mode if the cage is under water.
                freedPlayer.playerNumber = cagedPlayerNumber;                                                                                                       //set player number.
                freedPlayer.recovering = true;                                                                                                                      //set player as recovering.
                freedPlayer.recoveringTimeLeft = freedPlayer.recoveringTime;                                                                                        //initialize recoveringTimeLeft.
            }
            CameraFollow.Shake(0.25f);                                                                                                                              //shake camera a little (like an explosion).
            // Decrementing here drops the shared visible count, so a cage can be shown again on
            // its next Activator entry.
            HideCage(decrementVisibleCagesCount: true);                                                                                                             //hide the cage.
            HideCagedPlayers();                                                                                                                                     //hide caged players.
            // Restored after hiding, so this cage again needs a full set of hits the next time it
            // is shown.
            healthCount = maxHeathCount;                                                                                                                            //reset cage count.
        }
        else                                                                                                                                                        //cage will stay active.
        {
            Flash();                                                                                                                                                //start flashing animation.
        }
    }
    private void Flash()                                                                                                                                            //called when flash animation is triggered.
    {
        if (spriteRenderer &&                                                                                                                                       //check if there is a spriteRenderer component.
            flashMaterial)                                                                                                                                          //check if there is a flashMaterial reference.
        {
            spriteRenderer.material = flashMaterial;                                                                                                                //set material to flashMaterial.
            // StopFlash is looked up by name at run time, so renaming it stops the flash from ever
            // ending without a compile error. Each hit queues its own StopFlash call, and each one
            // restores the default material when its delay ends.
            Invoke("StopFlash", flashDuration);                                                                                                                     //invoke method that stops flash animation.
        }
    }
    private void StopFlash()                                                                                                                                        //called when flash animation is stopped.
    {
        if (spriteRenderer &&                                                                                                                                       //check if there is a spriteRenderer component.
            defaultMaterial)                                                                                                                                        //check if there is a defaultMaterial reference.
        {
            spriteRenderer.material = defaultMaterial;                                                                                                              //set material to defaultMaterial.
        }
    }
    /// <summary>
    /// Entering an Activator trigger decides which player to cage. Player one is checked first.
    /// When player one has no instance and lives left, player two is not checked on this entry.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)                                                                                                             //called when this component comes in contact with another component with a trigger attached to it.
    {
        if (collision.CompareTag("Activator"))                                                                                                                      //check if collsion object has a tag assigned.
        {
            isInsideActivator = true;                                                                                                                               //set isInsideActivator flag to true.
            if (!Player.player01Instance &&                                                                                                                         //check if player01Instance is inactive.
                GameController.player01Stats != null &&                                                                                                             //check if player01Stats exists.
                GameController.player01Stats.lifeCount > 0)                                                                                                         //check if player still has lives left.
            {
                // A player with no lives left is never caged, and nothing is shown while another
                // cage is visible.
                if (playerCagesVisible == 0)                                                                                                                        //check if cage is not visible.
                {
                    // Hit later reads this to decide which player to spawn, so it must be set
                    // before the cage can be damaged.
                    cagedPlayerNumber = Player.PlayerNumber.One;                                                                                                    //update cagedPlayerNumber to Player.PlayerNumber.One.
                    ShowCage(incrementVisibleCagesCount: true);                                                                                                     //make cage visible.
                    SetActiveCagedPlayer(playerNumber: cagedPlayerNumber);                                                                                          //make player one visible.
                }
            }
            else if (!Player.player02Instance &&                                                                                                                    //check if player02Instance is inactive.
                GameController.player02Stats != null)                                                                                                               //check if player02Stats exists.
            {
                if (GameController.player02Stats.lifeCount > 0 &&                                                                                                   //check if player02 still has lives left.
                    playerCagesVisible == 0)                                                                                                                        //check if cage is not visible.
                {
                    cagedPlayerNumber = Player.PlayerNumber.Two;                                                                                                    //update cagedPlayerNumber to Player.PlayerNumber.Two.
                    ShowCage(incrementVisibleCagesCount: true);                                                                                                     //make cage visible.
                    SetActiveCagedPlayer(playerNumber: cagedPlayerNumber);                                                                                          //make player two visible.
                }
            }
            else                                                                                                                                                    //player objects are not created.
            {
                // Reached when neither player can be caged: player one has a live instance, null
                // stats or no lives, and player two a live instance or null stats. Only
                // cagedPlayerNumber changes; the cage's visibility is left as it was.
                cagedPlayerNumber = Player.PlayerNumber.None;                                                                                                       //update cagedPlayerNumber to Player.PlayerNumber.None.
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)                                                                                                              //called when this component stops colliding with another component with a trigger attached to it.
    {
        if (collision.CompareTag("Activator"))                                                                                                                      //check if collsion object has a tag assigned.
        {
            isInsideActivator = false;                                                                                                                              //set isInsideActivator flag to false.
            // Decrements only if the cage was shown. Health is not reset here, so damage dealt
            // before leaving still counts the next time the cage is shown.
            HideCage(decrementVisibleCagesCount: true);                                                                                                             //hide cage.
            HideCagedPlayers();                                                                                                                                     //hide caged players.
        }
    }
    /// <summary>
    /// Guarded by the renderer's enabled state, so a cage that is already visible is never counted
    /// twice. The collider is switched together with the sprite.
    /// </summary>
    private void ShowCage(bool incrementVisibleCagesCount)                                                                                                          //called to show cage.
    {
        if (!spriteRenderer.enabled)                                                                                                                                //check if cage is not visible.
        {
            if (incrementVisibleCagesCount)                                                                                                                         //check if playerCagesVisible count should be incremented.
            {
                playerCagesVisible++;                                                                                                                               //increment playerCagesVisible count.
            }
            if (spriteRenderer)                                                                                                                                     //check if valid spriteRenderer component.
            {
                spriteRenderer.enabled = true;                                                                                                                      //make cage visible.
            }
            if (boxCollider)                                                                                                                                        //check if valid boxCollider component.
            {
                boxCollider.enabled = true;                                                                                                                         //enable boxCollider component.
            }
        }
    }
    private void HideCage(bool decrementVisibleCagesCount)                                                                                                          //called to hide cage.
    {
        if (spriteRenderer.enabled)                                                                                                                                 //check if cage is visible.
        {
            if (decrementVisibleCagesCount)                                                                                                                         //check if playerCagesVisible count should be decremented.
            {
                playerCagesVisible--;                                                                                                                               //decrement playerCagesVisible count.
            }
            if (spriteRenderer)                                                                                                                                     //check if valid spriteRenderer component.
            {
                spriteRenderer.enabled = false;                                                                                                                     //hide cage.
            }
            if (boxCollider)                                                                                                                                        //check if valid boxCollider component.
            {
                boxCollider.enabled = false;                                                                                                                        //disable boxCollider component.
            }
        }
    }
    /// <summary>
    /// All three figures are hidden first, so only one shows. A selected character outside 1 to 3
    /// leaves every figure hidden. The colour swap uses that player's character and colour scheme,
    /// so the figure matches the player.
    /// </summary>
    private void SetActiveCagedPlayer(Player.PlayerNumber playerNumber)                                                                                             //called to set active caged player.
    {
        HideCagedPlayers();                                                                                                                                         //hide caged players.
        if (playerNumber == Player.PlayerNumber.One)                                                                                                                //check for player number assigned.
        {
            if (GameController.player01SelectedChar == 1)                                                                                                           //check if selected character is '01'.
            {
                player01Caged.gameObject.SetActive(true);                                                                                                           //make player 01 visible in cage.
                ColorScheme.instance.SwapColor(                                                                                                                     //swap color of caged player to previous used color.
                    swapType: ColorScheme.ColorSwapTableType.Player,                                                                                                //specify swap type.
                    characterIndex: GameController.player01SelectedChar,                                                                                            //specify character index.
                    colorSchemeIndex: GameController.player01SelectedColorScheme,                                                                                   //specify color scheme index.
                    colorSwap: player01Caged);                                                                                                                      //specify colorSwap instance to use.
            }
            else if (GameController.player01SelectedChar == 2)                                                                                                      //check if selected character is '02'.
            {
                player02Caged.gameObject.SetActive(true);                                                                                                           //make player 02 visible in cage.
                ColorScheme.instance.SwapColor(                                                                                                                     //swap color of caged player to previous used color.
                    swapType: ColorScheme.ColorSwapTableType.Player,                                                                                                //specify swap type.
                    characterIndex: GameController.player01SelectedChar,                                                                                            //specify character index.
                    colorSchemeIndex: GameController.player01SelectedColorScheme,                                                                                   //specify color scheme index.
                    colorSwap: player02Caged);                                                                                                                      //specify colorSwap instance to use.
            }
            else if (GameController.player01SelectedChar == 3)                                                                                                      //check if selected character is '03'.
            {
                player03Caged.gameObject.SetActive(true);                                                                                                           //make player 03 visible in cage.
                ColorScheme.instance.SwapColor(                                                                                                                     //swap color of caged player to previous used color.
                    swapType: ColorScheme.ColorSwapTableType.Player,                                                                                                //specify swap type.
                    characterIndex: GameController.player01SelectedChar,                                                                                            //specify character index.
                    colorSchemeIndex: GameController.player01SelectedColorScheme,                                                                                   //specify color scheme index.
                    colorSwap: player03Caged);                                                                                                                      //specify colorSwap instance to use.
            }
        }
        else if (playerNumber == Player.PlayerNumber.Two)                                                                                                           //second player is cagedPlayerNumber.
        {
            if (GameController.player02SelectedChar == 1)                                                                                                           //check if selected character is '01'.
            {
                player01Caged.gameObject.SetActive(true);                                                                                                           //make player 01 visible in cage.
                ColorScheme.instance.SwapColor(                                                                                                                     //swap color of caged player to previous used color.
                    swapType: ColorScheme.ColorSwapTableType.Player,                                                                                                //specify swap type.
                    characterIndex: GameController.player02SelectedChar,                                                                                            //specify character index.
                    colorSchemeIndex: GameController.player02SelectedColorScheme,                                                                                   //specify color scheme index.
                    colorSwap: player01Caged);                                                                                                                      //specify colorSwap instance to use.
            }
            else if (GameController.player02SelectedChar == 2)                                                                                                      //check if selected character is '02'.
            {
                player02Caged.gameObject.SetActive(true);                                                                                                           //make player 02 visible in cage.
                ColorScheme.instance.SwapColor(                                                                                                                     //swap color of caged player to previous used color.
                    swapType: ColorScheme.ColorSwapTableType.Player,                                                                                                //specify swap type.
                    characterIndex: GameController.player02SelectedChar,                                                                                            //specify character index.
                    colorSchemeIndex: GameController.player02SelectedColorScheme,                                                                                   //specify color scheme index.
                    colorSwap: player02Caged);                                                                                                                      //specify colorSwap instance to use.
            }
            else if (GameController.player02SelectedChar == 3)                                                                                                      //check if selected character is '03'.
            {
                player03Caged.gameObject.SetActive(true);                                                                                                           //make player 03 visible in cage.
                ColorScheme.instance.SwapColor(                                                                                                                     //swap color of caged player to previous used color.
                    swapType: ColorScheme.ColorSwapTableType.Player,                                                                                                //specify swap type.
                    characterIndex: GameController.player02SelectedChar,                                                                                            //specify character index.
                    colorSchemeIndex: GameController.player02SelectedColorScheme,                                                                                   //specify color scheme index.
                    colorSwap: player03Caged);                                                                                                                      //specify colorSwap instance to use.
            }
        }
    }
    private void HideCagedPlayers()                                                                                                                                 //called to hide caged players.
    {
        player01Caged.gameObject.SetActive(false);                                                                                                                  //hide player 01 caged player.
        player02Caged.gameObject.SetActive(false);                                                                                                                  //hide player 02 caged player.
        player03Caged.gameObject.SetActive(false);                                                                                                                  //hide player 03 caged player.
    }
    /// <summary>
    /// Destroying any one cage clears the list and resets playerCaged for all cages. Because both
    /// are static, this lets the next scene start with an empty list and a new manager.
    /// </summary>
    private void OnDestroy()                                                                                                                                        //called when playerCages instance is destroyed.
    {
        playerCaged = false;                                                                                                                                        //cages are no longer activated.
        playerCages.Clear();                                                                                                                                        //clear playerCages list.
    }
}
