/*
 * Declares Tapjoy ad sizes, view types and an event listener interface reporting send results,
 * content readiness, appearance and requested actions.
 */
using UnityEngine;
using System.ComponentModel;

// extend our enums to provide descriptions
public enum TapjoyDisplayAdSize {
	/// <summary>
	/// The Description text, readable through reflection, gives the size as width x height.
	/// </summary>
	[Description("320x50")]
	SIZE_320X50, 

	[Description("640x100")]
	SIZE_640X100,

	[Description("768x90")]
	SIZE_768X90
}

public enum TapjoyViewType {
	OFFERWALL,
	FULL_SCREEN_AD,
	VIDEO_AD
}

public interface ITapjoyEvent {
	void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
	void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
	void ContentDidAppear(TapjoyEvent tapjoyEvent);
	void ContentDidDisappear(TapjoyEvent tapjoyEvent);
	void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}
