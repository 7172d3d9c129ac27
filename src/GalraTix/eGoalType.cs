namespace GalraTix{
  /// <summary>
  /// Kinds of goal a Brain can look up, check for or remove by type.
  /// </summary>
  public enum eGoalType {
		ATTACK,
		FAST_ATTACK,
		MELEE_ATTACK,
		RANGE_ATTACK,
		MOVE_ON_PATH,
		MOVE_TO_POSITION
	}
}
