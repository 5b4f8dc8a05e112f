/// <summary>
/// Event interface.
/// </summary>
public interface IEvent {
	string GetName();
	object GetData();
}
