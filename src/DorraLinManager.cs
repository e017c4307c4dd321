/*
 * Handles the Escape/back key and fills static store and share URLs. A first press arms a short
 * timer. A second press before it expires fires DoubleClickBackButton and opens a quit dialog. If
 * no second press comes, ReleaseDoubleClick fires SingleClickBackButton. The URL fields are filled
 * in Start, so they are empty until this component has started.
 */
using UnityEngine;

public class DorraLinManager : MonoBehaviour
{
    private static DorraLinManager instance;
    private bool doubleClickBackButton;

    public static string sGameName = "Animal Hand Doctor";
    public static string sDorraLinYouTube = "https://www.youtube.com/channel/CHANNEL_ID";
    public static string sGameURL;
    public static string sTweetURL;
    public static string sCompleteTweetURL;
    public static string sStore;
    public float DoubleClickBackButtonInterval = 0.25F;

    public event DorraLinManagerEvent SingleClickBackButton;
    public event DorraLinManagerEvent DoubleClickBackButton;

    public static DorraLinManager Instance
    {
        get { return instance; }
    }

	/// <summary>
	/// The first instance to be enabled becomes Instance, and nothing here clears it again.
	/// </summary>
	private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	private void Start()
	{
		SetGameURL ();
    }

	private void Update ()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With the default 0.25 s interval, presses 0.1 s apart count as a double press.
            // Presses 0.3 s apart give a single press, and the second press arms a new timer.
            if (doubleClickBackButton)
            {
                doubleClickBackButton = false;
                CancelInvoke("ReleaseDoubleClick");
                if (DoubleClickBackButton != null)
                {
                    DoubleClickBackButton();
                }

                DialogManager.Instance.SetLabel("Yes", "No", "Cancel");
                // The app quits only when the dialog callback reports the OK choice.
                DialogManager.Instance.ShowSelectDialog("Quit", "Are you sure you want to quit?", (isOkClicked) =>
                                                        {
                    if (isOkClicked)
                    {
                        Application.Quit();
                    }
                }
                );
            }
            else
            {
                doubleClickBackButton = true;
                Invoke("ReleaseDoubleClick", DoubleClickBackButtonInterval);
            }
        }
    }

    private void ReleaseDoubleClick()
    {
        if (SingleClickBackButton != null)
        {
            SingleClickBackButton();
        }

        doubleClickBackButton = false;
    }

    private void SetGameURL ()
	{
		sGameURL = "https://play.google.com/store/apps/details?id=com.lorrilia.android.animalhand";
		sStore = "PlayStore";

		// sTweetURL ends with the text parameter, so the escaped tweet text is appended directly,
		// followed by the hashtags parameter.
		sTweetURL = "https://twitter.com/intent/tweet?url="+sGameURL+"&text=";

		string tweetInitialText = "Wow! Check this "+sGameName+" game";
		string hashTags = "&hashtags="+WWW.EscapeURL(sStore)+",AnimalHandDoctor,app";
		sCompleteTweetURL = sTweetURL + WWW.EscapeURL(tweetInitialText) + hashTags;
	}
}
