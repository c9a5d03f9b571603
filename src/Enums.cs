public enum SoundType
{
    GameplayBGM,
    LoseBGM,
    WinBGM,
    PlayerJump,
    Coin,
    EnemyHurt
}

public enum EnemyMoveType
{
    ONE_WAY_LEFT,
    ONE_WAY_RIGHT,
    WAY_POINT
}

/// <summary>
/// Index into ObjectPoolingManager's list of heroes.
/// </summary>
public enum HeroType
{
    BOY,
    GIRL
}

/// <summary>
/// Index into ObjectPoolingManager's list of particles. Coin is what an enemy drops.
/// </summary>
public enum ParticleType
{
    Coin
}

/// <summary>
/// In count order, so the saved star counts 0 to 3 cast to it.
/// </summary>
public enum StarType
{
    NONE,
    ONE,
    TWO,
    THREE
}
