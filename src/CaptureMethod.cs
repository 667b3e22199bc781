using UnityEngine;

// how do we want to trigger the captures?
public enum CaptureMethod
{
	/// <summary>
	/// Each capture technique comes in an asynchronous and a synchronous variant.
	/// </summary>
	AppCapture_Asynch,
	AppCapture_Synch,
	ReadPixels_Asynch,
	ReadPixels_Synch,
	RenderToTex_Asynch,
	RenderToTex_Synch,
}
