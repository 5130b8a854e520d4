/*
 * Shares a fixed subject and text through an Android ACTION_SEND intent of type text/plain, built
 * via Unity's Java bridge and started from the current Unity activity.
 */
using UnityEngine;

public class ShareApp : MonoBehaviour {

	string subject = "Pocket Dinosaurs Go!";
	string body = "Be the best dinosaur hunter and show your collection! https://play.google.com/store/apps/details?id=com.pocketdino.hunter";

	public void shareText() {
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// Starting the intent from the current activity opens the system share flow with the
		// subject and text as extras.
		currentActivity.Call ("startActivity", intentObject);
	}
}
