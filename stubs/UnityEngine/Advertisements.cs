// Stand-in for the ads SDK (UnityEngine.Advertisements): only Advertisement.IsReady, which VideoAdButton calls.
// No ad is ever ready unless a test sets Advertisement.ready itself.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool ready;

		public static bool IsReady (){
			return ready;
		}
	}
}
