/*
 * Shows a full-screen loading overlay with a random tip and a progress bar while a scene loads
 * asynchronously, then removes itself. Awake keeps the object alive across the scene change. A
 * caller invokes LoadScene, which starts the async load and switches drawing on. OnGUI draws the
 * bar scaled by async.progress. Update waits for progress to reach 1, holds 0.3 seconds, may hide
 * the banner, and then destroys the object. Ad calls go through an AdManager found by object name,
 * which Update keeps looking for until it is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadSceneWithProgress : MonoBehaviour {

    public Texture bg;
    public Texture loadingTexture;
    public Texture progressBg;
    public Texture progressOverlay;

    public Font loadingFont;
	private	GUIStyle style = new GUIStyle();
    /// <summary>
    /// Stays null until LoadScene runs; both the progress bar and the completion check skip work
    /// while it is null.
    /// </summary>
    private AsyncOperation async;

    private bool loadDone = false;
    private float timeStart;
    private float scaleA;
    private float blackHeight;

    private float guiAlpha = 0;
    /// <summary>
    /// True from LoadScene until the object is destroyed, and gates all OnGUI drawing.
    /// </summary>
    private bool isShowLoading;
    private bool isWidthScale;

    private string loadingText = string.Empty;
    private string[] tips = new string[3];
    private string tip = string.Empty;

    private GameObject ad;
	private AdManager adManager;

    void Awake()
    {
        // Without this the overlay would be destroyed along with the old scene mid-load, and
        // nothing would finish the completion check.
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {
        // A height-to-width ratio above about 2/3 adds black bars. For 1024x768 the ratio is 0.75,
        // and if GetScaleA returned 2, blackHeight would be (768 - 640) / 2 = 64.
        if ((float)Screen.height / Screen.width > 0.666666678f)
        {
            isWidthScale = true;
            blackHeight = (Screen.height - 320f * Scale.GetScaleA()) / 2f;
        }

        ad = GameObject.Find("AdManager");

        if (ad != null)
        {
            
            adManager = ad.GetComponent<AdManager>();
            adManager.ShowBanner(true);
        }


        tips[0] = "Tip: Cross 3 cars to Speed up.";
        tips[1] = "Tip: Play Earn money mode to get money more easily.";
        tips[2] = "Tip: Complete the fifth mission to get more money.";

        // The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2, one per
        // tip.
        tip = tips[Random.Range(0, 3)];

        int fontSize = (int)(13 * Scale.GetScaleA());
        style.font = loadingFont;
        style.fontSize = fontSize;
        style.normal.textColor = Color.black;
    }
	
	// Update is called once per frame
	void Update () {

        // Tries again every frame, since AdManager may not exist yet when Start runs.
        if (ad == null)
        {
            ad = GameObject.Find("AdManager");
			if(ad != null)
			{
				adManager = ad.GetComponent<AdManager>();
			}
        }
		
		if (async != null)
        {
            if (async.progress == 1 && !loadDone)
            {
                loadDone = true;
                timeStart = Time.time;
            }
        }

        if(loadDone)
        {
            // The overlay stays up 0.3 seconds after loading completes.
            if (Time.time - timeStart >= 0.3f)
            {
                if (ad != null)
                {
                    if (isShowLoading)
                    {
                        // By now loadedLevelName is the new scene, so the banner is hidden only
                        // after arriving at the main menu or car select.
                        if (Application.loadedLevelName.Equals(Define.MAINMENU) || Application.loadedLevelName.Equals(Define.SELECT_CAR))
                        {
                            adManager.HideBanner();
                        }
                    }
                }
                isShowLoading = false;
                Destroy(gameObject);
            }
        }
	}


    public void LoadScene(string levelName)
    {
        if (ad != null)
        {
			
            adManager = ad.GetComponent<AdManager>();
            adManager.ShowBanner(true);
            if (levelName.Equals(Define.MAINMENU) || levelName.Equals(Define.SELECT_CAR))
            {		
                // This pairs with the check in Update, so the same two scenes get this element
                // when loading starts and lose the banner once loading ends.
                adManager.ShowStickeez("middleRight");
            }
        }

        isShowLoading = true;
        // The coroutine runs on this object, which survives the scene change, so the load keeps
        // being awaited.
        StartCoroutine(StartAsync(levelName));
    }
    
    IEnumerator StartAsync(string levelName) 
    {
        async = Application.LoadLevelAsync(levelName);
        yield return async;
    }

    void OnGUI()
    {
        if (isShowLoading)
        {
            // A 1x1 black texture is created, stretched over the whole screen and destroyed on
            // every OnGUI call, so it covers whatever is behind the overlay.
            Texture2D blackTex = new Texture2D(1, 1);
            blackTex.SetPixel(0, 0, new Color(0, 0, 0, 1));
            blackTex.Apply();
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTex);
            Destroy(blackTex);
            GUI.depth = 0;

            // The two branches differ only in the vertical offset by blackHeight and the
            // background width formula.
            if (isWidthScale)
            {
                GUI.DrawTexture(new Rect(0, blackHeight, bg.width * 0.7f* 480f / bg.height  * Scale.GetScaleA(),
                320f  * Scale.GetScaleA()), bg);
                GUI.DrawTexture(new Rect(Screen.width - loadingTexture.width / 1.325f * Scale.GetScaleA(), Screen.height - blackHeight - loadingTexture.height / 2 * Scale.GetScaleA() - 35f * Scale.GetScaleA(),
            loadingTexture.width / 2 * Scale.GetScaleA(), loadingTexture.height / 2 * Scale.GetScaleA()), loadingTexture);

            GUI.DrawTexture(new Rect(Screen.width - progressBg.width / 3.5f * Scale.GetScaleA(), Screen.height - blackHeight - progressBg.height / 2 * Scale.GetScaleA() - 3f * Scale.GetScaleA(),
                progressBg.width / 4 * Scale.GetScaleA(), progressBg.height / 4 * Scale.GetScaleA()), progressBg);

            if (async != null)
            {
                // The fill width is the bar width times 0.98 times progress, so a progress of 0.5
                // fills half of the inner bar.
                GUI.DrawTexture(new Rect(Screen.width - progressBg.width / 3.5f * 0.9925f * Scale.GetScaleA(), Screen.height - blackHeight - progressBg.height / 2 * Scale.GetScaleA() - 3f * Scale.GetScaleA() * 0.65f,
                    progressBg.width / 4 * Scale.GetScaleA() * 0.98f * async.progress, progressBg.height / 4 * Scale.GetScaleA() * 0.80f), progressOverlay);
            }
            }
            else
            {
                GUI.DrawTexture(new Rect(0, 0, bg.width * 320 / (float)bg.height * Scale.GetScaleA(),
               320f * Scale.GetScaleA()), bg);
                GUI.DrawTexture(new Rect(Screen.width - loadingTexture.width / 1.325f * Scale.GetScaleA(), Screen.height - loadingTexture.height / 2 * Scale.GetScaleA() - 35f * Scale.GetScaleA(),
            loadingTexture.width / 2 * Scale.GetScaleA(), loadingTexture.height / 2 * Scale.GetScaleA()), loadingTexture);

                GUI.DrawTexture(new Rect(Screen.width - progressBg.width / 3.5f * Scale.GetScaleA(), Screen.height - progressBg.height / 2 * Scale.GetScaleA() - 3f * Scale.GetScaleA(),
                    progressBg.width / 4 * Scale.GetScaleA(), progressBg.height / 4 * Scale.GetScaleA()), progressBg);

                if (async != null)
                {
                    GUI.DrawTexture(new Rect(Screen.width - progressBg.width / 3.5f * 0.9925f * Scale.GetScaleA(), Screen.height - progressBg.height / 2 * Scale.GetScaleA() - 3f * Scale.GetScaleA() * 0.65f,
                        progressBg.width / 4 * Scale.GetScaleA() * 0.98f * async.progress, progressBg.height / 4 * Scale.GetScaleA() * 0.80f), progressOverlay);
                }
            }

            // blackHeight keeps its default of 0 when no bars are drawn, so the tip then starts
            // near the top edge.
            GUI.Label(new Rect(5 * Scale.GetScaleA(), blackHeight + 5 * Scale.GetScaleA(), Screen.width, Screen.height), tip, style);
        }
    }

	
}
