/*
 * Hit puts the cutscene controller into CarHit, moves the car start x to -24 and enables its
 * explosion spawner.
 */
using UnityEngine;

public class Stage0100Car : MonoBehaviour {

    public CutsceneStage0100Controller cutsceneStage0100Controller;

    public void Hit() {
        cutsceneStage0100Controller.cutsceneState = CutsceneStage0100Controller.CutsceneState.CarHit;
        cutsceneStage0100Controller.carStartPosition.x = -24;
        cutsceneStage0100Controller.carExplosionSpawner.enabled = true;
    }

}
