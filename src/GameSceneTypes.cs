/// <summary>
/// Two scene kinds, Menu valued 0 and Play valued 1.
/// </summary>
public enum GameSceneTypes
{
    Menu,
    Play
};
