/*
 * Runs a mini-boss fight as a per-frame state machine. Update branches on state, counts down
 * per-state timers and moves the root transform, after SineWave has offset only the child renderer
 * for a hovering wobble. After a timed arrival the boss repeats a cycle anchored on a camera point
 * captured on arrival: a descent, a mirrored teleport and flying-kick dash, a debris drop from
 * above and a clone attack, then the descent again. Several hand-offs wait in idle states until
 * private methods such as SetStateAttack01ATeleportB, SetStateAttack01B and SetMovePermission are
 * invoked from outside Update. Die switches to a Death state that streams explosions, and
 * MiniBossDestroy ends the fight and removes the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class EnemyMiniBoss0503 : Enemy
{
    /// <summary>
    /// Set in Awake to the most recently awoken boss; clones read it to play the boss's teleport
    /// and attack sounds, and they null-check it first.
    /// </summary>
    public static EnemyMiniBoss0503 instance;

    /// <summary>
    /// Attack01A states descend and teleport, Attack01B is the dash back, Attack02 the debris drop
    /// and Attack03A/B the clone attack; Attack03B returns to Attack01AGoToPosition, never to
    /// Arrive, and StandBy has no branch in Update, so only the wobble runs there.
    /// </summary>
    public enum State                           { StandBy, Arrive, Attack01AGoToPosition, Attack01ATeleportA, Attack01ATeleportB, Attack01ATeleportC,
                                                Attack01B, Attack02,
                                                Attack03A, Attack03B,
                                                Death }

    [Header("Mini Boss 05-03 settings")]
    public State                                state                               ;
    public HealthBar                            healthBar                           ;
    public MyAnimator                           myAnimator                          ;
    /// <summary>
    /// SineWave offsets this child, so the wobble moves the sprite but not the root position that
    /// the states steer and compare against their targets.
    /// </summary>
    public Transform                            rendererTransform                   ;

    [Header("Collider Settings")]
    public BoxCollider2D                        defaultCollider                     ;
    /// <summary>
    /// Enabled only by SetMovePermission for the Attack01B dash; it is switched off again when the
    /// dash arrives, on teleport and on death.
    /// </summary>
    public PolygonCollider2D                    flyingKickCollider                  ;

    [Header("State 'Arrive' Settings")]
    private float                               arriveTime                          = 4.5f                        ;

    [Header("State 'Attack01ATeleportB' Settings")]
    private float                               timeForTeleportBack                 = 1                           ;
    /// <summary>
    /// Started at timeForTeleportBack when the descent lands and counted down in
    /// Attack01ATeleportB.
    /// </summary>
    private float                               timeLeftForTeleportBack                                           ;

    [Header("State 'Attack02' Settings")]
    public EnemyMiniBoss0503Debris              enemyMiniBoss0503DebrisPrefab                                     ;
    private float                               timeBeforeAttack02                  = 1                           ;
    private float                               timeLeftBeforeAttack02                                            ;
    private float                               timeAfterAttack02                   = 0.5f                        ;
    private float                               timeLeftAfterAttack02                                             ;

    [Header("State 'Attack03' Settings")]
    public EnemyMiniBoss0503Clone               enemyMiniBoss0503ClonePrefab                                      ;
    public GameObject                           cloneDeathPrefab                                                  ;
    private float                               timeBeforeAttack03                  = 2                           ;
    private float                               timeLeftBeforeAttack03                                            ;
    private float                               attack03Time                        = 2                           ;
    private float                               attack03TimeLeft                                                  ;
    private float                               timeAfterAttack03                   = 1                           ;
    private float                               timeLeftAfterAttack03                                             ;

    [Header("Death Settings")]
    public ExplosionSpawner                     explosionSpawner                                                  ;
    public ExplosionEffect                      explosionEffectPrefab                                             ;

    [Header("Horizontal Sin() Settings ")]
    private float                               horizontalSin                                                     ;
    /// <summary>
    /// Starting sizes equal the values SineWave eases toward while sin is true, so the hover is
    /// full size from the first frame.
    /// </summary>
    private float                               horizontalSinAmplitude              = 5 * PixelArtUtils.pixelSize ;
    private float                               horizontalSinSpeed                  = 3                           ;
    /// <summary>
    /// Phases wrap after one full turn; at 3 and 6 radians per second the sway repeats about every
    /// 2.09 s and the bob about every 1.05 s.
    /// </summary>
    private float                               horizontalSinPeriod                 = 2 * Mathf.PI                ;

    [Header("Vertical Sin() Settings ")]
    private float                               verticalSin                                                       ;
    private float                               verticalSinAmplitude                = 2 * PixelArtUtils.pixelSize ;
    private float                               verticalSinSpeed                    = 6                           ;
    private float                               verticalSinPeriod                   = 2 * Mathf.PI                ;

    [Header("Audio Settings")]
    public SfxrSynthController                  sfxrSynthController                                               ;

    [Header("Explosion Sound Settings")]
    public float                                timeBetweenExplosionSounds          = 0.125f                      ;
    /// <summary>
    /// Starts at 0, so the first Death frame plays a sound at once.
    /// </summary>
    private float                               timeForNextExplosionSound                                         ;

    /// <summary>
    /// Shared SmoothDamp velocity for the descent and the dash; it carries over between those calls
    /// and across state changes.
    /// </summary>
    private Vector3                             currentVelocity                                                   ;
    /// <summary>
    /// The landing spot during the descent and dash, the hover point during Attack02, and from the
    /// end of Attack02 the landing spot for the next cycle.
    /// </summary>
    private Vector3                             targetPosition                                                    ;
    /// <summary>
    /// Camera position captured once when Arrive ends, with z set to 0; the mirror, hover point,
    /// debris row, next landing spot and clone spawns are all placed from it.
    /// </summary>
    private Vector3                             relativePosition                                                  ;

    /// <summary>
    /// Cleared by SetStateAttack01B so the boss holds still through the wind-up until
    /// SetMovePermission sets it.
    /// </summary>
    private bool                                iCanMove                                                          ;
    /// <summary>
    /// Lets the debris row spawn on only one frame of the Attack02 shaking window.
    /// </summary>
    private bool                                dropDebris                                                        ;
    /// <summary>
    /// Chooses whether SineWave grows the wobble to full size or shrinks it to nothing.
    /// </summary>
    private bool                                sin                                 = true                        ;

    /// <summary>
    /// The timer adds this interval instead of resetting, so a frame's overshoot is taken off the
    /// next wait.
    /// </summary>
    private float                               timeBetweenExplosions               = 0.0625f                     ;
    private float                               timeForNextExplosion                                              ;

    /// <summary>
    /// Eight compass directions, clockwise from up-right; each Death burst uses one entry and its
    /// opposite, normalized on use so diagonal bursts match the straight ones in speed.
    /// </summary>
    private List<Vector2>                       explosionDirections                 = new List<Vector2>
                                                                                      {
                                                                                        new Vector2( 1,  1),
                                                                                        new Vector2( 1,  0),
                                                                                        new Vector2( 1, -1),
                                                                                        new Vector2( 0, -1),
                                                                                        new Vector2(-1, -1),
                                                                                        new Vector2(-1,  0),
                                                                                        new Vector2(-1,  1),
                                                                                        new Vector2( 0,  1),
                                                                                      };

    /// <summary>
    /// Next entry of explosionDirections, wrapped back to 0 after the last one.
    /// </summary>
    private int                                 directionIndex                                                    ;

    void Awake()
    {
        instance = this;
        // This Awake hides Enemy's, which counts the enemy that OnDestroy uncounts.
        enemyCount++;
    }

    /// <summary>
    /// The first landing spot is 7 units below the spawn point, and both colliders stay off until
    /// Arrive ends.
    /// </summary>
    public override void Start()
    {
        base.Start();
        targetPosition = transform.position;
        targetPosition.y -= 7;
        EnableDisableColliders(false, false);
    }

    void Update()
    {
        // Runs first in every state, including StandBy and Death, so Attack02 has to reset the
        // renderer itself because this call has already placed it for the frame.
        SineWave();

        if (state == State.Arrive)
        {
            // The first frame with arriveTime at or below zero starts the fight, about 4.5 s after
            // Arrive is set.
            if (arriveTime > 0)
            {
                arriveTime -= Time.deltaTime;
                return;
            }
            else
            {
                state = State.Attack01AGoToPosition;
                sin = false;
                // Captured only here, so later attacks stay anchored to this point even if the
                // camera moves afterwards.
                relativePosition = CameraFollow.instance.transform.position;
                relativePosition.z = 0;

                EnableDisableColliders(true, false);

                if (healthBar != null)
                {
                    healthBar.gameObject.SetActive(true);
                    // The bar appears already filled to the current health ratio.
                    healthBar.SetHealth(healthCount / maxHealthCount, false);
                    healthBar.Show();
                }

                // Boss music starts only when a Music object exists and master volume is above
                // zero.
                if (Music.instance != null && Globals.musicMasterVolume > 0)
                {
                    Music.instance.Play(Music.AudioClipType.BossFight, true);
                }
            }
        }

        else if (state == State.Attack01AGoToPosition)
        {
            // Only y is compared, to within one pixel; the boss then snaps to the whole target so
            // the mirror and dash start from the exact landing x.
            if (Utils.FloatIsAlmostEqual(transform.position.y, targetPosition.y, PixelArtUtils.pixelSize))
            {
                state = State.Attack01ATeleportA;
                transform.position = targetPosition;
                timeLeftForTeleportBack = timeForTeleportBack;
                myAnimator.ChangeAnimationClip("Teleport >>");
                PlayTeleportSound();

                EnableDisableColliders(false, false);

                // Sets off every Explosion component under the boss as it vanishes.
                Explosion[] explosions = GetComponentsInChildren<Explosion>();
                foreach (Explosion explosion in explosions)
                {
                    explosion.Explode();
                }
            }
            else
            {
                // A 0.5 s smoothing time slows the descent as it nears the target.
                transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref currentVelocity, 0.5f);
            }
        }

        else if (state == State.Attack01ATeleportA)
        {
            // Expecting SetStateAttack01ATeleportB() from the animator
        }

        else if (state == State.Attack01ATeleportB)
        {
            if (timeLeftForTeleportBack > 0)
            {
                timeLeftForTeleportBack -= Time.deltaTime;
            }
            else
            {
                state = State.Attack01ATeleportC;
                // Mirrors x across the captured camera x, new x = 2 * rx - x; with rx 100 and the
                // boss at 97 it reappears at 103, keeping y and z, and the Attack01B dash then
                // heads back to targetPosition.x.
                transform.position = new Vector3(relativePosition.x + (relativePosition.x - transform.position.x), transform.position.y, transform.position.z);
                myAnimator.ChangeAnimationClip("Teleport <<");
                PlayTeleportSound();
                // Flips so the boss faces back across the camera point toward its landing spot.
                FlipX();
            }
        }

        else if (state == State.Attack01ATeleportC)
        {
            // Expecting SetStateAttack01B() from the animator
        }

        else if (state == State.Attack01B)
        {
            // Arrival counts on x alone within a pixel; the boss then snaps to targetPosition and
            // Attack02 starts with fresh timers and a hover point 3 units above the camera point.
            if (Utils.FloatIsAlmostEqual(transform.position.x, targetPosition.x, PixelArtUtils.pixelSize))
            {
                state = State.Attack02;
                dropDebris = true;
                timeLeftBeforeAttack02 = timeBeforeAttack02;
                timeLeftAfterAttack02 = timeAfterAttack02;
                transform.position = targetPosition;
                targetPosition = relativePosition + new Vector3(0, 3, 0);
                myAnimator.ChangeAnimationClip("Idle");

                EnableDisableColliders(true, false);
                sin = true;
                FlipX();
            }
            else
            {
                // Even though the state is already Attack01B, the boss stays put until
                // SetMovePermission allows the dash.
                if (iCanMove)
                {
                    transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref currentVelocity, 0.5f);
                }
            }
        }

        else if (state == State.Attack02)
        {
            // The boss waits one second in place; on the frame the timer crosses zero the slam
            // animation starts and the wobble stops at once instead of easing out.
            if (timeLeftBeforeAttack02 > 0)
            {
                timeLeftBeforeAttack02 -= Time.deltaTime;
                if (timeLeftBeforeAttack02 <= 0)
                {
                    myAnimator.ChangeAnimationClip("Attack02");
                    PlayAttack01Sound();
                    sin = false;

                    horizontalSinAmplitude = 0;
                    verticalSinAmplitude = 0;
                    rendererTransform.localPosition = Vector3.zero;
                }
            }
            else if (transform.position == targetPosition)
            {
                // Vector3 == is Unity's approximate comparison and MoveTowards lands exactly on
                // the target, so this branch begins once the rise ends; the camera then shakes
                // every frame for 0.5 s.
                if (timeLeftAfterAttack02 > 0)
                {
                    timeLeftAfterAttack02 -= Time.deltaTime;
                    CameraFollow.Shake(0.5f);

                    if (dropDebris)
                    {
                        if (enemyMiniBoss0503DebrisPrefab != null)
                        {
                            // Cleared inside the prefab check, so a row is only dropped when a
                            // prefab is assigned.
                            dropDebris = false;

                            // Integer Random.Range leaves out its maximum, so indexA is -6 to -1
                            // and indexB is 1 to 6: one gap on each side of the centre piece.
                            int indexA = UnityEngine.Random.Range(-6, 0);
                            int indexB = UnityEngine.Random.Range(1, 7);

                            // Slots lie 2 units apart at x offsets -12 to 12, 7.5 units above the
                            // camera point; 11 of the 13 get debris, e.g. indexA -3 and indexB 4
                            // leave gaps at -6 and 8.
                            for (int i = -6; i < 0; i++)
                            {
                                if (i != indexA)
                                {
                                    Instantiate(enemyMiniBoss0503DebrisPrefab, relativePosition + new Vector3(i * 2, 7.5f, 0), Quaternion.identity);
                                }
                            }
                            Instantiate(enemyMiniBoss0503DebrisPrefab, relativePosition + new Vector3(0, 7.5f, 0), Quaternion.identity);
                            for (int j = 1; j <= 6; j++)
                            {
                                if (j != indexB)
                                {
                                    Instantiate(enemyMiniBoss0503DebrisPrefab, relativePosition + new Vector3(j * 2, 7.5f, 0), Quaternion.identity);
                                }
                            }
                            PlayAttack02Sound();
                        }
                    }
                }
                else
                {
                    state = State.Attack03A;
                    timeLeftBeforeAttack03 = timeBeforeAttack03;
                    // Ten units to the side given by the sign of localScale.x before the flip, and
                    // 7 below the camera point; a positive scale gives rx + 10. The descent after
                    // Attack03B heads here.
                    targetPosition = relativePosition + new Vector3(Mathf.Sign(transform.localScale.x) * 10, -7, 0);
                    myAnimator.ChangeAnimationClip("Idle");
                    sin = true;
                    FlipX();
                }
            }
            else
            {
                // Rises to the hover point at a fixed 16 units per second.
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, 16 * Time.deltaTime);
            }
        }

        else if (state == State.Attack03A)
        {
            // Two seconds of hovering before the clones appear.
            if (timeLeftBeforeAttack03 > 0)
            {
                timeLeftBeforeAttack03 -= Time.deltaTime;
            }
            else
            {
                state = State.Attack03B;
                attack03TimeLeft = attack03Time;
                timeLeftAfterAttack03 = timeAfterAttack03;
                myAnimator.ChangeAnimationClip("Attack03");

                if (enemyMiniBoss0503ClonePrefab != null)
                {
                    // Clones appear 10 units either side of the camera point and 3 above it; each
                    // picks its dash direction from the side it is on.
                    Instantiate(enemyMiniBoss0503ClonePrefab, relativePosition + new Vector3(-10, 3, 0), Quaternion.identity);
                    Instantiate(enemyMiniBoss0503ClonePrefab, relativePosition + new Vector3( 10, 3, 0), Quaternion.identity);
                }
            }
        }

        else if (state == State.Attack03B)
        {
            // Attack03 plays for 2 s, Idle is set on the frame that time runs out, and after 1 s
            // more the cycle restarts at the descent with the wobble easing out.
            if (attack03TimeLeft > 0)
            {
                attack03TimeLeft -= Time.deltaTime;
                if (attack03TimeLeft <= 0)
                {
                    myAnimator.ChangeAnimationClip("Idle");
                }
            }
            else
            {
                if (timeLeftAfterAttack03 > 0)
                {
                    timeLeftAfterAttack03 -= Time.deltaTime;
                }
                else
                {
                    state = State.Attack01AGoToPosition;
                    sin = false;
                }
            }
        }

        else if (state == State.Death)
        {
            if (timeForNextExplosion > 0)
            {
                timeForNextExplosion -= Time.deltaTime;
            }
            else
            {
                // Adds instead of assigning so leftover time carries over; a timer at -0.01
                // becomes 0.0525.
                timeForNextExplosion += timeBetweenExplosions;
                ExplosionEffect explosion;

                explosion = Instantiate(explosionEffectPrefab, transform.position + Vector3.up * 2.25f, Quaternion.identity);
                // Each burst spawns a pair 2.25 units above the boss at speed 16, along the
                // current direction and opposite it; opposite entries sit four apart, so the
                // pattern repeats every four bursts, 0.25 s.
                explosion.baseMoveDirection = explosionDirections[directionIndex].normalized;
                explosion.baseMoveSpeed = 16;
                explosion.SetBaseMovement();

                explosion = Instantiate(explosionEffectPrefab, transform.position + Vector3.up * 2.25f, Quaternion.identity);
                explosion.baseMoveDirection = explosionDirections[directionIndex].normalized * -1;
                explosion.baseMoveSpeed = 16;
                explosion.SetBaseMovement();

                if (directionIndex < explosionDirections.Count - 1)
                {
                    directionIndex++;
                }
                else
                {
                    directionIndex = 0;
                }
            }

            // Sound and a lighter shake follow their own 0.125 s clock, half as often as the
            // bursts, with the same carry-over.
            if (timeForNextExplosionSound > 0)
            {
                timeForNextExplosionSound -= Time.deltaTime;
            }
            else
            {
                timeForNextExplosionSound += timeBetweenExplosionSounds;
                CameraFollow.Shake(0.35f);
                Sound.instance.PlayShortExplosion01Sound(true);
            }
        }
    }



    /// <summary>
    /// Leaves the idle TeleportA state so Update can run the 1 s countdown before the teleport
    /// back.
    /// </summary>
    private void SetStateAttack01ATeleportB()
    {
        state = State.Attack01ATeleportB;
    }

    /// <summary>
    /// Starts the wind-up: movement is locked until SetMovePermission, and only the body collider
    /// is on.
    /// </summary>
    private void SetStateAttack01B()
    {
        state = State.Attack01B;
        iCanMove = false;
        myAnimator.ChangeAnimationClip("PreAttack01");
        EnableDisableColliders(true, false);
    }

    private void SetMovePermission(string value)
    {
        // bool.Parse accepts only True or False in any letter case, ignoring surrounding spaces,
        // and throws FormatException otherwise; with False the animation, sound and colliders
        // still switch but the boss does not move.
        iCanMove = bool.Parse(value);
        myAnimator.ChangeAnimationClip("Attack01");
        PlayAttack01Sound();
        EnableDisableColliders(false, true);
    }

    public override void Hit(PlayerHit playerHit)
    {
        base.Hit(playerHit);

        if (healthBar != null)
        {
            // Reads healthCount after base.Hit has run, so the bar shows the value it leaves.
            healthBar.SetHealth(healthCount / maxHealthCount, false);
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // The flag is cleared before base.Die gets the args; MiniBossDestroy is what later
        // destroys this object, after the Death sequence.
        enemyDeathArgs.destroyGameObject = false;
        base.Die(enemyDeathArgs, playerNumber);

        if (healthBar != null)
        {
            healthBar.Hide(2, true);
        }

        state = State.Death;
        sin = false;
        EnableDisableColliders(false, false);
        myAnimator.ChangeAnimationClip("Death");

        // Every clone in the scene is removed, each leaving a cloneDeathPrefab effect when one is
        // set.
        EnemyMiniBoss0503Clone[] enemyMiniBoss0503Clones = FindObjectsOfType<EnemyMiniBoss0503Clone>();
        foreach (EnemyMiniBoss0503Clone enemyMiniBoss0503Clone in enemyMiniBoss0503Clones)
        {
            if (cloneDeathPrefab != null)
            {
                Instantiate(cloneDeathPrefab, enemyMiniBoss0503Clone.transform.position, Quaternion.identity);
            }

            Destroy(enemyMiniBoss0503Clone.gameObject);
        }

        if (explosionSpawner != null)
        {
            explosionSpawner.enabled = true;
        }
    }

    /// <summary>
    /// Eases each amplitude at a fixed rate, 0.5 and 0.25 units per second, toward full size or
    /// zero, then advances both phases and writes the offset; at full size the sprite sways 5 and
    /// bobs 2 times PixelArtUtils.pixelSize.
    /// </summary>
    private void SineWave()
    {
        if (sin)
        {
            horizontalSinAmplitude = Mathf.MoveTowards(horizontalSinAmplitude, 5 * PixelArtUtils.pixelSize, 0.5f * Time.deltaTime);
            verticalSinAmplitude   = Mathf.MoveTowards(verticalSinAmplitude,   2 * PixelArtUtils.pixelSize, 0.25f * Time.deltaTime);
        }
        else
        {
            horizontalSinAmplitude = Mathf.MoveTowards(horizontalSinAmplitude, 0f, 0.5f * Time.deltaTime);
            verticalSinAmplitude   = Mathf.MoveTowards(verticalSinAmplitude,   0f, 0.25f * Time.deltaTime);
        }

        horizontalSin += horizontalSinSpeed * Time.deltaTime;
        verticalSin += verticalSinSpeed * Time.deltaTime;
        // Subtracting one period leaves the sine unchanged while keeping the phase small enough
        // for float precision over a long fight.
        if (horizontalSin > horizontalSinPeriod)
        {
            horizontalSin -= horizontalSinPeriod;
        }
        if (verticalSin > verticalSinPeriod)
        {
            verticalSin -= verticalSinPeriod;
        }

        rendererTransform.localPosition = new Vector3(Mathf.Sin(horizontalSin) * horizontalSinAmplitude, Mathf.Sin(verticalSin) * verticalSinAmplitude, 0);
    }

    /// <summary>
    /// Negating scale x mirrors the boss and all its children.
    /// </summary>
    private void FlipX()
    {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Either collider may be unassigned; calls use (false, false) while arriving, teleporting or
    /// dead, (true, false) for the body and (false, true) for the dash.
    /// </summary>
    private void EnableDisableColliders(bool defaultColliderValue, bool flyingKickColliderValue)
    {
        if (defaultCollider != null)
        {
            defaultCollider.enabled = defaultColliderValue;
        }
        if (flyingKickCollider != null)
        {
            flyingKickCollider.enabled = flyingKickColliderValue;
        }
    }

    /// <summary>
    /// Eight bursts, one for each cell of a 3x3 grid of directions except the centre, 2.25 units up
    /// at speed 16; normalizing gives diagonals the same speed as the rest.
    /// </summary>
    private void InstantiateFinalExplosion()
    {
        if (explosionEffectPrefab != null)
        {
            for (float i = -1; i <= 1; i++)
            {
                for (float j = -1; j <= 1; j++)
                {
                    if (i != 0 || j != 0)
                    {
                        ExplosionEffect explosion = Instantiate(explosionEffectPrefab, transform.position + Vector3.up * 2.25f, Quaternion.identity);
                        explosion.baseMoveDirection = new Vector2(i, j).normalized;
                        explosion.baseMoveSpeed = 16;
                        explosion.SetBaseMovement();
                    }
                }
            }
            CameraFollow.Shake(0.5f);
        }
    }

    /// <summary>
    /// Opens the stage doors, fades the music out with a 4 argument and fires the final ring while
    /// the object still exists, then triggers an achievement and destroys the boss.
    /// </summary>
    private void MiniBossDestroy()
    {
        if (Stage0503.instance != null)
        {
            Stage0503.instance.OpenMiniBossDoorsDelayed();
        }

        if (Music.instance != null)
        {
            Music.instance.FadeOut(4);
        }

        InstantiateFinalExplosion();

        SteamAchievements.TriggerAchievement5(5);

        Destroy(gameObject);
    }

    /// <summary>
    /// Public so clones can play it through instance; nothing plays when no synth controller is
    /// assigned.
    /// </summary>
    public void PlayTeleportSound()
    {
        if (sfxrSynthController != null)
        {
            sfxrSynthController.PlayAudioClip("Teleport");
        }
    }

    public void PlayAttack01Sound()
    {
        if (sfxrSynthController != null)
        {
            sfxrSynthController.PlayAudioClip("Attack01");
        }
    }

    public void PlayAttack02Sound()
    {
        if (sfxrSynthController != null)
        {
            sfxrSynthController.PlayAudioClip("Attack02");
        }
    }
}
