/// <summary>
/// Enumerations shared by the game: saved-pref keys, game modes, the player's body size and
/// movement states, brick and box contents, bonus kinds, the pipe entry direction, the sound
/// interrupt kind and the button names passed to ButtonFinished.
/// </summary>
public enum PrefKey { ResetGame, DoubleJumpEnable, GameMode, CurrentShot, SoundMute, MusicMute }

public enum GameMode { Classic, Modern, SINGLE_PLAYER }

public enum BodyState { SMALL, LARGE }

public enum CharacterState { IDLE, RUNNING, JUMPING, SHITDOWN, CLIMBING }

public enum MoveState { STOP, MOVING_LEFT, MOVING_RIGHT, FALLING, UPPING }

public enum BrickType
{
	NORMAL, COIN, BLACK_BOX, BOMB,
	IMEDIATELY_COIN, IMEDIATELY_STAR, IMEDIATELY_MUSHROOM, IMEDIATELY_FLOWER,
	INVISIBLE_STAR, INVISIBLE_FLOWER, INVISIBLE_MUSHROOM, INVISIBLE_COIN
}

public enum BoxBonusType { COIN_BONUS, FLOWER_BONUS, MUSHROOM_BONUS, STAR_BONUS }

public enum BoxState { CLOSED, OPENED }

public enum BonusType { MUSHROOM, FLOWER, STAR }

public enum IEntry { Horiziontal, Down }

public enum SoundInterruptType { Interrupt }

public enum ButtonName { Yes, No }
