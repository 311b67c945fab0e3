/*
 * Drives the menu scene: on start, it loads saved data and then starts GPGSController and
 * AdsController with a banner ad. Each frame, it shows the sign-in button only while
 * GPGSController reports no sign-in. Its public handlers start the game scene, open a rating page,
 * or call GPGSController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public GameObject gpgsButton;

    void Start()
    {
        GamePersistence.Load();

        GPGSController.Initialize();
        AdsController.Initialize();
		AdsController.ShowBannerAd();
    }
    
	void Update()
	{
        // Toggles only on a mismatch, so SetActive is not called every frame.
        if (!gpgsButton.activeSelf && !GPGSController.IsSignedIn())
            gpgsButton.SetActive(true);
        else if (gpgsButton.activeSelf && GPGSController.IsSignedIn())
            gpgsButton.SetActive(false);
    }

	public void OnPlay()
    {
        SceneManager.LoadScene("Assets");
    }

    public void OnRate()
    {
        Application.OpenURL("market://details?id=com.weltevel.dropthefallingballs");
    }

    public void OnShowLeaderboards()
    {
        GPGSController.ShowLeaderboards();
    }

    public void OnShowAchievements()
    {
        GPGSController.ShowAchievements();
    }

    public void OnGPGSLogin()
    {
        GPGSController.SignIn();
        // The sign-in choice is stored and written to disk at once.
        GamePersistence.gameData.gpgsLogin = true;
        GamePersistence.Save();
    }
}
