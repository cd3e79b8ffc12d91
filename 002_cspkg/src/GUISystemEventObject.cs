/// <summary>
/// Carries an event type fixed at construction, plus an optional payload object that
/// SetAdditionalData can attach or replace later.
/// </summary>
public class GUISystemEventObject
{
	GUISystemEventType _eventType;
	object _additionalData;
	
	public GUISystemEventObject(GUISystemEventType eventType)
	{
		_eventType = eventType;
	}
	
	public GUISystemEventType EventType
	{
		get { return _eventType; }
	}
	
	public object AdditionalData
	{
		get { return _additionalData; }
	}
	
	public void SetAdditionalData(object data)
	{
		_additionalData = data;
	}
}
