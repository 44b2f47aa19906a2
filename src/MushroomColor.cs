/// <summary>
/// The three mushroom colours, each dropped by MushroomGenerator at its own interval.
/// </summary>
public enum MushroomColor {
    RED,
    BLUE,
    BLACK
}
