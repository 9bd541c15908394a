/*
 * Static events for ulti toggles and sheep deaths; raising one with no subscribers does nothing.
 */
using System;

public class EventsManager
{
	public static event Action<bool> UltiEnabledEvent;
	public static event Action SheepDiedEvent;

	// For the game's ulti code.
	public static void UltiEnabled(bool on)
	{
		UltiEnabledEvent?.Invoke(on);
	}

	public static void SheepDied()
	{
		SheepDiedEvent?.Invoke();
	}
}
