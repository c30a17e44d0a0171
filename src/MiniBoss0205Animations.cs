/// <summary>
/// The clips of EnemyMiniBoss0205's MyAnimator, in their order, so a value cast to int is the clip
/// index.
/// </summary>
public enum MiniBoss0205Animations {
    Idle,
    Activate,
    PreAttack01,
    Attack01,
    Attack02,
    Attack03,
    Jump,
    Death
}
