/// <summary>
/// Event listener interface.
/// </summary>
public interface IEventListener {
	bool HandleEvent(IEvent evt);
}
