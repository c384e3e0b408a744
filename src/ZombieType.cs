/// <summary>
/// The two kinds of enemy, counted apart when killed.
/// </summary>
public enum ZombieType
{
    Agresive,
    Normal
}
