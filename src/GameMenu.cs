/// <summary>
/// Which screen the game is on; the game starts in the player shop.
/// </summary>
public enum GameMenu {
    shopPlayer,
    shopBonus,
    game
}
