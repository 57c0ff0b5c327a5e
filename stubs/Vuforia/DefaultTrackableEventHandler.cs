// Stand-in for the Vuforia AR SDK's trackable handler: there is no camera or tracking; tracked says
// whether its marker is seen.
namespace Vuforia {
	public class DefaultTrackableEventHandler : UnityEngine.MonoBehaviour {
		public bool tracked;
	}
}
