/// <summary>
/// Sound effect kinds; SoundEffectsController picks clips whose name contains the value's name.
/// </summary>
public enum AuType {
    wheel,
    slide,
    bomb,
    coin,
    score,
    magnet,
    shield,
    getitem
}
