/// <summary>
/// The player in its penguin form (Stage 02-03). It plays as a Player; its prefab gives it the
/// penguin's sprites and death.
/// </summary>
public class PlayerPenguim : Player
{
}
