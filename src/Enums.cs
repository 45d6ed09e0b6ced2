/// <summary>One per child of GameManager.trnScene, in the same order.</summary>
public enum Scene
{
    Home,
    GamePlay
}

public enum Panel
{
    None,
    Pause,
    GameOver,
    Result
}

public enum EventID
{
    TileHide,
    SetTile
}
