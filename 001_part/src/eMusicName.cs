/// <summary>
/// 背景音樂的種類
/// </summary>
public enum eMusicName
{
    /// <summary>
    /// MUSIC_MAIN and NUM share the value 4, and MUSIC_GAME is 3.
    /// </summary>
    MUSIC_MAIN = 4,
    MUSIC_GAME = 3,
    NUM = 4
};
