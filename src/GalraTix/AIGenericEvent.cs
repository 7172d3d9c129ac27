namespace GalraTix{
  /// <summary>
  /// An event handed by Brain.OnEvent to its goals, and by each goal to its sub-goals.
  /// </summary>
  public class AIGenericEvent {
	}
}
