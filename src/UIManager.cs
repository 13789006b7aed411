/*
 * Drives the app's menu, shop and AR camera screens by switching panel GameObjects on and off. It
 * also plays slide animations for three shop tabs and loads the AR scene behind a progress bar. A
 * single instance is kept in Instance by Awake. Start first hides everything through Reset and
 * then shows the start screen. The three shop tab handlers share the isClicked flag, which
 * DelayClick holds for one second so that a new tab press cannot start overlapping slide
 * animations. Sound and Vuforia camera settings are passed straight on to SoundManager and
 * Vuforia.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using SgLib;
using System.Collections;


public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static UIManager Instance;

    [Header("GameObject Reference")]
    public GameObject mainCanvas;
    public GameObject backGround;
    public GameObject menuButton;
    public GameObject title;
    public GameObject cameraUI;
    public GameObject listCardUI;

    [Header("Loading Sceen")]
    public GameObject loadingUI;
    public Image imgSlide;

    [Header("Rate Link")]
    public string androidAppStoreUrl;
    bool setting = false;


    [Header("ShopUI")]
    public GameObject shopUI;

    public Button btnItem;
    public Button btnCard;
    public Button btnInApp;

    public Animation cardAnim;
    public Animation inappAnim;
    public Animation itemAnim;

    /// <summary>
    /// True for one second after a shop tab press while DelayClick runs; tab presses in that window
    /// do nothing at all.
    /// </summary>
    private bool isClicked;





    void Start()
    {
        Reset();

        ShowStartUI();
    }

    void Awake()
    {
        // A duplicate is removed immediately rather than at frame end, so its Start never runs and
        // cannot reset the shared panels.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The card list is checked first, so Escape closes it back to the start screen; only
            // from the camera screen does Escape reload the scene at build index 0.
            if(listCardUI.activeSelf)
            {
                ShowStartUI();
            }
            else if (cameraUI.activeSelf)
            {
                SceneManager.LoadScene(0);
            }
        }

        
    }
    public void PressShopBtn()
    {
        shopUI.SetActive(true);
        // Opening the shop always tries to select the in-app tab, but this is skipped if a tab was
        // pressed less than a second earlier.
        PressBtnInApp();
    }
    public void PressBtnItem()
    {
        if(!isClicked)
        {
            btnItem.interactable = false;
            btnInApp.interactable = true;
            btnCard.interactable = true;
            // The panel whose local x is exactly 0 is taken to be the one on screen, and only that
            // panel slides out; the card panel is checked before the in-app panel.
            if (cardAnim.GetComponent<RectTransform>().localPosition.x == 0)
            {
                cardAnim.Play("CardMoveOut");
            }
            else if (inappAnim.GetComponent<RectTransform>().localPosition.x == 0)
            {
                inappAnim.Play("InAppMoveOut");
            }
            itemAnim.Play("ItemMoveIn");
            StartCoroutine(DelayClick());
        }
    }
    public void PressBtnCard()
    {
        if(!isClicked)
        {
            btnItem.interactable = true;
            btnInApp.interactable = true;
            btnCard.interactable = false;

            if (inappAnim.GetComponent<RectTransform>().localPosition.x == 0)
            {
                inappAnim.Play("InAppMoveOut");
            }
            else if(itemAnim.GetComponent<RectTransform>().localPosition.x == 0)
            {
                itemAnim.Play("ItemMoveOut");
            }
            cardAnim.Play("CardMoveIn");
       

            StartCoroutine(DelayClick());
        }


    }
    public void PressBtnInApp()
    {
        if(!isClicked)
        {
            btnItem.interactable = true;
            btnInApp.interactable = false;
            btnCard.interactable = true;

            if (cardAnim.GetComponent<RectTransform>().localPosition.x == 0)
            {
                cardAnim.Play("CardMoveOut");
            }
            else if (itemAnim.GetComponent<RectTransform>().localPosition.x == 0)
            {
                itemAnim.Play("ItemMoveOut");
            }
            inappAnim.Play("InAppMoveIn");
            StartCoroutine(DelayClick());
        }

       
    }

    /// <summary>
    /// Started by every tab press that gets through; the guard in the handlers keeps two of these
    /// from running at once.
    /// </summary>
    IEnumerator DelayClick()
    {
        isClicked = true;
        yield return new WaitForSeconds(1f);
        isClicked = false;
    }








    /// <summary>
    /// Hides every panel except the canvas itself, so each screen can be built up from a blank
    /// state.
    /// </summary>
    void Reset()
    {
        mainCanvas.SetActive(true);
        backGround.SetActive(false);
        menuButton.SetActive(false);
        title.SetActive(false);
        cameraUI.SetActive(false);
        listCardUI.SetActive(false);
    }

    void ShowStartUI()
    {
        backGround.SetActive(true);
        menuButton.SetActive(true);
        title.SetActive(true);
        
        // Only the list is hidden here; the camera UI is left as it is.
        listCardUI.SetActive(false);
    }
    public void ShowCameraAR()
    {
        backGround.SetActive(false);
        menuButton.SetActive(false);
        title.SetActive(false);
        cameraUI.SetActive(true);
        listCardUI.SetActive(false);
    }

    public void TakePictureClick()
    {
        // The tick count makes each file name different on every press.
        ScreenCapture.CaptureScreenshot("Picture" + System.DateTime.Now.Ticks + ".png");

    }
    public void ShowListCard()
    {
        // Reset clears the start and camera screens first, so only the background and the list end
        // up visible.
        Reset();
        backGround.SetActive(true);
        listCardUI.SetActive(true);
    }

    public void ButtonClickSound()
    {
        SoundManager.Instance.SoundClickButton();
    }

    public void StopMusicBackGround()
    {
        SoundManager.Instance.StopMusic();
    }
    public void TrackCamera()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public void OptimizeQualityMode()
    {
        VuforiaConfiguration.Instance.Vuforia.CameraDeviceMode = CameraDevice.CameraDeviceMode.MODE_OPTIMIZE_QUALITY;
    }
    public void DefaultMode()
    {
        VuforiaConfiguration.Instance.Vuforia.CameraDeviceMode = CameraDevice.CameraDeviceMode.MODE_DEFAULT;
    }


    public void PressRateButton()
    {
        Application.OpenURL(androidAppStoreUrl);
    }

    public void PressARCamera()
    {
        loadingUI.SetActive(true);

        StartCoroutine(LoadNewScene("2.CameraAR"));
    }

    IEnumerator LoadNewScene(string sceneName)
    {
        SoundManager.Instance.StopMusic();
        AsyncOperation asyn = SceneManager.LoadSceneAsync(sceneName);

        while (!asyn.isDone)
        {
            // LoadSceneAsync reports at most 0.9 until scene activation, so dividing by 0.9 maps
            // loading onto 0 to 1; for example, 0.45 gives a half-filled bar.
            float progress = Mathf.Clamp01(asyn.progress / 0.9f);
            imgSlide.fillAmount = progress;
            yield return null;
        }

        // Waits one more frame after the load is done before the coroutine ends.
        yield return null;
    }


}
