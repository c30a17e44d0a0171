using UnityEngine;

/// <summary>
/// Player driven as a car: it moves freely on both axes inside fixed world bounds, fires two
/// parallel shots per trigger and has a limited special weapon. It starts invincible and becomes
/// vulnerable only when the arrival movement reaches its target.
/// </summary>
public class PlayerCar : Player
{
    [Header("Player Car - Screen Limits")]
    public float screenOffsetTop;
    public float screenOffsetBottom;
    public float screenOffsetLeft;
    public float screenOffsetRight;
    [Header("Player Car - Bullet Settings")]
    public Vector2 spawnPositionOffset1;
    public Vector2 spawnPositionOffset2;
    [Header("Player Car - SubWeapon Settings")]
    public PlayerCarSpecial playerCarSpecialPrefab;
    public Vector2 subWeaponBulletSpawnPositionOffset;
    public float timeBetweenSubWeaponShots = 1f;
    private float timeForNextSubWeaponShot;
    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;

    [HideInInspector]
    public bool arriving;                                                                                                                                           //define whether player is arriving.
    [HideInInspector]
    public float timeToArrive;                                                                                                                                      //a time value that specifies interval before moving player to the arrivalTargetPosition.
    [HideInInspector]
    public Vector3 arriveTargetPosition;                                                                                                                            //a target position value that specifies player's destination position.
    [HideInInspector]
    public bool setAsRecovering;                                                                                                                                    //a flag that specifies whether the player should be marked as recovering or not right after it arrives.

    /// <summary>
    /// Flips after each special that actually fires, so consecutive specials start their waves half
    /// a period apart.
    /// </summary>
    private bool sinUp = true;

    public override void Start()                                                                                                                                    //called during initialization.
    {
        // Stays true until the arrival branch in Update sets it false.
        invincible = true;                                                                                                                                          //make player car object not vulnerable to enemy attacks.
        isOnCar = true;                                                                                                                                             //define that the player is on the car.
        SetupObjectPools();                                                                                                                                         //setup object pools.
        SetupPlayerStats();                                                                                                                                         //setup player stats.
        SetupColor(                                                                                                                                                 //set color.
            colorSwapTableType: ColorScheme.ColorSwapTableType.Car);                                                                                                          //specify swap type.
        SetupHUD(                                                                                                                                                   //setup HUD.
            updateHealthCount: false,                                                                                                                               //do not show health in HUD.
            executionAtStart: false);                                                                                                                               //do not fill subWeapon in HUD.
    }
    public override void Update()                                                                                                                                   //called once per frame.
    {
        if (arriving)                                                                                                                                               //state -> arriving.
        {
            if (timeToArrive > 0f)                                                                                                                                  //check if value is still above zero -> player object is waiting for transition animation to finish.
            {
                timeToArrive -= Time.deltaTime;                                                                                                                     //decrement value over time.
            }
            else                                                                                                                                                    //animation has finished -> move player object to arrivalTargetPosition.
            {
                // Lerp moves a fraction of the remaining distance each frame, so the car slows
                // near the target and never lands on it exactly. With moveSpeed 8 at 60 frames per
                // second the fraction is 0.25 × 8 / 60 ≈ 0.033. Vector3.Lerp clamps the factor at
                // 1, so a very long frame snaps the car to the target.
                transform.position = Vector3.Lerp(transform.position, arriveTargetPosition, 0.25f * moveSpeed * Time.deltaTime);
                // Arrival is accepted within four pixel sizes because the Lerp above never reaches
                // the target exactly.
                if (Utils.Vector3IsAlmostEqual(transform.position, arriveTargetPosition, PixelArtUtils.pixelSize * 4f))                                         //check if player reached destination.
                {
                    arriving = false;                                                                                                                               //player has arrived.
                    invincible = false;                                                                                                                             //set player object as vulnerable.
                    if (setAsRecovering)                                                                                                                            //check if we want the player to start the recovering state.
                    {
                        recovering = true;                                                                                                                          //set player object as recovering.
                        recoveringTimeLeft = recoveringTime;                                                                                                        //initialize recovering time left.
                    }
                    if (HUDController.instance)
                    {
                        // The health bar takes a ratio: 2 of 4 health gives 0.5.
                        HUDController.instance.SetPlayerHealth(playerNumber, (healthCount / maxHealthCount), false);                                                //set player health bar in HUD to current value.
                    }
                }
            }
        }
        else if (isAlive)                                                                                                                                           //state -> alive.
        {
            // Only the sign of each input axis matters, so a partly tilted stick still targets
            // full moveSpeed. accelerationTimeGrounded is used as velocity change per second: a
            // value of 60 at 60 frames per second changes velocity by 1 per frame.
            if (directionalInput.x == 0f)                                                                                                                           //horizontal input equals zero.
            {
                velocity.x = Mathf.MoveTowards(velocity.x, 0f, (accelerationTimeGrounded * Time.deltaTime));                                                       //smoothly change velocity to zero.
            }
            else                                                                                                                                                    //horizontal input is not zero.
            {
                velocity.x = Mathf.MoveTowards(velocity.x, (Mathf.Sign(directionalInput.x) * moveSpeed), (accelerationTimeGrounded * Time.deltaTime));             //smoothly change velocity to target direction times move speed.
            }
            if (directionalInput.y == 0f)                                                                                                                           //vertical input equals zero.
            {
                velocity.y = Mathf.MoveTowards(velocity.y, 0f, (accelerationTimeGrounded * Time.deltaTime));                                                       //smoothly change velocity to zero.
            }
            else                                                                                                                                                    //vertical input is not zero.
            {
                velocity.y = Mathf.MoveTowards(velocity.y, (Mathf.Sign(directionalInput.y) * moveSpeed), (accelerationTimeGrounded * Time.deltaTime));             //smoothly change velocity to target direction times move speed.
            }
            transform.Translate(velocity * Time.deltaTime);                                                                                                         //move player.
            // Depth follows height: z is set to y, so objects lower on screen get a smaller z.
            // Bullets spawned below follow the same rule.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);                                                     //change zPosition of player to yPosition.

            // The limits are fixed world coordinates around the origin, not relative to the
            // camera. The top limit is 8 minus screenOffsetTop, so an offset of 1.5 gives 6.5.
            // Velocity on the clamped axis is zeroed so that reversing starts from rest.
            if (transform.position.y > (Globals.MAIN_CAMERA_HEIGHT - screenOffsetTop))                                                                              //check if top limit has been reached.
            {
                transform.position = new Vector3(transform.position.x, (Globals.MAIN_CAMERA_HEIGHT - screenOffsetTop), transform.position.z);                       //reset to top limit.
                velocity.y = 0f;                                                                                                                                    //reset velocity to inhibit further translation.
            }
            else if (transform.position.y < (-Globals.MAIN_CAMERA_HEIGHT + screenOffsetBottom))                                                                     //check if bottom limit has been reached.
            {
                transform.position = new Vector3(transform.position.x, (-Globals.MAIN_CAMERA_HEIGHT + screenOffsetBottom), transform.position.z);                  //reset to bottom limit.
                velocity.y = 0f;                                                                                                                                    //reset velocity to inhibit further translation.
            }
            // The horizontal limits are ±14.222222 minus the side offsets. With screenOffsetLeft 2
            // the car stops at x = -12.222222.
            if (transform.position.x < (-Globals.MAIN_CAMERA_WIDTH + screenOffsetLeft))                                                                             //check if left limit has been reached.
            {
                transform.position = new Vector3((-Globals.MAIN_CAMERA_WIDTH + screenOffsetLeft), transform.position.y, transform.position.z);                      //reset to left limit.
                velocity.x = 0f;                                                                                                                                    //reset velocity to inhibit further translation.
            }
            else if (transform.position.x > (Globals.MAIN_CAMERA_WIDTH - screenOffsetRight))                                                                        //check if right limit has been reached.
            {
                transform.position = new Vector3((Globals.MAIN_CAMERA_WIDTH - screenOffsetRight), transform.position.y, transform.position.z);                      //reset to right limit.
                velocity.x = 0f;                                                                                                                                    //reset velocity to inhibit further translation.
            }
            // takingDamage is used up here and always restarts the full recovering period.
            if (takingDamage)                                                                                                                                       //check if player object has taken damage.
            {
                takingDamage = false;                                                                                                                               //update flag.
                recovering = true;                                                                                                                                  //set player object as recovering.
                recoveringTimeLeft = recoveringTime;                                                                                                                //initialize recovering time left.
            }
            if (recovering)                                                                                                                                         //check if player object is recovering
            {
                // The blink interval is added back rather than reset, so leftover time carries
                // over. The upper body copies the main renderer so both halves blink together.
                if (timeForNextBlink > 0f)                                                                                                                          //check if value is above zero.
                {
                    timeForNextBlink -= Time.deltaTime;                                                                                                             //decrement value over time.
                }
                else                                                                                                                                                //time is up -> blink now.
                {
                    timeForNextBlink += timeBetweenBlinks;                                                                                                          //update value.
                    spriteRenderer.enabled = !spriteRenderer.enabled;                                                                                               //toggle sprite renderer on and off.
                    upperBodySpriteRenderer.enabled = spriteRenderer.enabled;
                }
                if (recoveringTimeLeft > 0f)                                                                                                                        //check if value is above zero.
                {
                    recoveringTimeLeft -= Time.deltaTime;                                                                                                           //decrement value over time.
                }
                else                                                                                                                                                //time is up -> start normal state.
                {
                    // Both renderers are forced on at the end, so the car does not stay hidden if
                    // the last blink left it off.
                    recovering = false;                                                                                                                             //update flag.
                    spriteRenderer.enabled = true;                                                                                                                  //show player object sprite.
                    upperBodySpriteRenderer.enabled = spriteRenderer.enabled;
                }
            }
            // Cooldowns only count down while the car is alive and not arriving.
            if (timeForNextShot > 0f)                                                                                                                               //check if value is above zero.
            {
                timeForNextShot -= Time.deltaTime;                                                                                                                  //decrement value over time.
            }
            if (timeForNextSubWeaponShot > 0f)                                                                                                                      //check if value is above zero.
            {
                timeForNextSubWeaponShot -= Time.deltaTime;                                                                                                         //decrement value over time.
            }
            // Fire input is ignored during a fade and after this player has completed the level. A
            // playerNumber other than One or Two never shoots.
            if (!Globals.fading)                                                                                                                                    //check if game is not fading (fading means a level change is underway) -> allow shooting.
            {
                if ((playerNumber == Player.PlayerNumber.One && !GameController.player01CompletedLevel) ||                                                          //check if player has not yet completed level.
                    (playerNumber == Player.PlayerNumber.Two && !GameController.player02CompletedLevel))                                                            //check if player has not yet completed level.
                {
                    // Special is checked before normal fire, and both can fire on the same frame.
                    if (MyInputManager.instance.GetSpecialButtonPressed(playerNumber))                                                                              //player is touching special button.
                    {
                        ShootSubWeapon();                                                                                                                           //shoot sub weapon.
                    }
                    if (MyInputManager.instance.GetFireButtonPressed(playerNumber))                                                                                 //player is touching shoot button.
                    {
                        Shoot();                                                                                                                                    //shoot.
                    }
                }
            }
        }
    }
    public override void SetDirectionalInput(Vector2 input)                                                                                                         //called to set directional input.
    {
        directionalInput = input;                                                                                                                                   //update value.
    }
    /// <summary>
    /// The cooldown starts on every press once it has run out, even with no ammo left. So a press
    /// with nothing to fire still delays the next try by timeBetweenSubWeaponShots.
    /// </summary>
    private void ShootSubWeapon()                                                                                                                                    //called to shoot.
    {
        if (timeForNextSubWeaponShot <= 0f)                                                                                                                         //check if time for next shot has been reached.
        {
            // Adding rather than assigning keeps the overshoot: a timer at -0.02 with a 1-second
            // interval becomes 0.98.
            timeForNextSubWeaponShot += timeBetweenSubWeaponShots;                                                                                                  //update value.
            if (carSubWeaponAmount > 0)                                                                                                                             //check if player can shoot.
            {
                carSubWeaponAmount--;                                                                                                                               //spend a bullet.
                PlayerCarSpecial playerCarSpecial = Instantiate(original: playerCarSpecialPrefab,                                                                   //instantiate and initialize bullet.
                    position: (transform.position + (Vector3)subWeaponBulletSpawnPositionOffset),                                                                      //specify spawn position.
                    rotation: Quaternion.identity);                                                                                                                     //specify spawn rotation.
                playerCarSpecial.playerNumber = playerNumber;                                                                                                       //init playerNumber.
                // The phase is 0 or π. Because sin(x + π) = -sin(x), alternate specials trace
                // mirror-image waves about their line of travel.
                playerCarSpecial.SetSinValue(sinUp ? 0f : Mathf.PI);                                                                                                //initialize sinValue.
                Instantiate(original: bulletFirePrefab,                                                                                                             //instantiate bullet fire.
                    position: (transform.position + (Vector3)subWeaponBulletSpawnPositionOffset),                                                                      //specify location to spawn.
                    rotation: Quaternion.identity);                                                                                                                     //rotation has no effect
                if (sfxrSynthController)                                                                                                                            //check if valid sfxrSynthController component.
                {
                    sfxrSynthController.PlayAudioClip(type: "Special");                                                                                             //play shot audio clip.
                }
                if (HUDController.instance)                                                                                                                         //check if HUDController instance exist.
                {
                    HUDController.instance.SetCarSubWeaponBulletAmount(playerNumber, carSubWeaponAmount);                                                           //update subWeapon image in HUD.
                }
                sinUp = !sinUp;
            }
        }
    }
    public override void Shoot()                                                                                                                                    //called to shoot.
    {
        if (timeForNextShot <= 0f)                                                                                                                                  //check if time for next shot has been reached.
        {
            // Both bullets share one cooldown and one sound, so timeBetweenType01Shots governs the
            // pair rather than each bullet.
            ShootBullet(bulletType01Prefab, Vector2.right, spawnPositionOffset1);                                                                                   //shoot type-01 bullet.
            ShootBullet(bulletType01Prefab, Vector2.right, spawnPositionOffset2);                                                                                   //shoot type-01 bullet.
            timeForNextShot += timeBetweenType01Shots;                                                                                                              //update time left for next shot.
            if (sfxrSynthController)                                                                                                                                //check if valid sfxrSynthController component.
            {
                sfxrSynthController.PlayAudioClip(type: "Shot");                                                                                                    //play shot audio clip.
            }
        }
    }
    /// <summary>
    /// Reused bullets always come from bulletType01Pool, whatever prefab is passed; the prefab is
    /// only used when the pool is empty. A pooled bullet is set up first and then removed from the
    /// front of the list.
    /// </summary>
    private void ShootBullet(PlayerBullet playerBulletPrefab, Vector2 direction, Vector2 spawnPositionOffset)                                                       //called to shoot.
    {
        if (bulletType01Pool.Count > 0)                                                                                                                             //check if there are bullets in pool.
        {
            bulletType01Pool[0].gameObject.SetActive(true);                                                                                                         //reactivate bullet.
            bulletType01Pool[0].transform.position = (transform.position + (Vector3)spawnPositionOffset);                                                           //init position.
            // Rotating by 0 degrees leaves the direction unchanged. The car's localScale is passed
            // along with it.
            bulletType01Pool[0].SetBulletDirection((Quaternion.AngleAxis(0f, Vector3.forward) * direction), transform.localScale);                                  //init direction.
            bulletType01Pool[0].SetVelocityAndLocalScale();                                                                                                         //calculate and init velocity and localScale.
            bulletType01Pool[0].playerNumber = playerNumber;                                                                                                        //init player number.
            bulletType01Pool[0].SetLayerMask();                                                                                                                     //set layer mask.
            // Rewritten so z equals y, matching the car's depth rule.
            bulletType01Pool[0].transform.position = new Vector3(                                                                                                   //update z-position.
                bulletType01Pool[0].transform.position.x, bulletType01Pool[0].transform.position.y, bulletType01Pool[0].transform.position.y);
            bulletType01Pool.RemoveAt(0);                                                                                                                           //remove bullet from pool list.
        }
        else                                                                                                                                                        //the list is empty -> there are no inactive bullets -> create new bullet.
        {
            Vector3 spawnPosition = (transform.position + (Vector3)spawnPositionOffset);                                                                            //define spawn position.
            spawnPosition = new Vector3(                                                                                                                            //update z-position.
                spawnPosition.x, spawnPosition.y, spawnPosition.y);
            PlayerBullet playerBullet = Instantiate(original: playerBulletPrefab,                                                                                   //instantiate and initialize bullet.
                position: spawnPosition,                                                                                                                            //specify spawn position.
                rotation: Quaternion.identity);                                                                                                                     //specify rotation.
            playerBullet.SetBulletDirection((Quaternion.AngleAxis(0f, Vector3.forward) * direction), transform.localScale);                                         //init direction.
            playerBullet.playerNumber = playerNumber;                                                                                                               //init player number.
        }
        // The muzzle flash always faces right at the bullet's offset, for pooled and new bullets
        // alike.
        InstantiateBulletFire(Vector2.right, spawnPositionOffset);                                                                                                  //instantiates bullet fire object.
    }
}
