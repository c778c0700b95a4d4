/*
 * Runs an in-app purchase panel. Start finds the purchase and confirmation panels, collects the
 * numbered slide images and disables the component. show then re-enables it, pauses the game, and
 * lets Update fade the slides in one after another. The buttons forward to the StoreKitDecorator
 * on the same object and show the confirmation alert when restore or purchase returns false. hide
 * undoes show. Awake must run before the static instance accessor is used, or that accessor
 * throws.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("Scripts/Controls/InAppPurchaseMenu")]
public class InAppPurchaseMenu : MenuBase
{
    
    private static InAppPurchaseMenu _instance = null;
    public static InAppPurchaseMenu instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            else
            {
                throw new UnityException("InAppPurchaseMenu instance is not initialized.");
            }
        }
    }

    public StoreKitDecorator storeKitEventListener;

    /// <summary>
    /// Index of the slide that is fading in now; it stops at the last slide.
    /// </summary>
    private int currentSlideIndex = 0;
    private List<Image> slideList = new List<Image>();
    
    private float nextSlideDelay = 0f;
    
    private Transform inAppPurchaseTransform, confirmationTransform ;

    public void Awake()
    {
        _instance = this;
    }


    public override void Start()
    {
        base.Start();

        this.storeKitEventListener = GetComponent<StoreKitDecorator>();

        inAppPurchaseTransform = transform.FindChild("InAppPurchasePanel");
        confirmationTransform = transform.FindChild("ConfirmationPanel");


        //Animate background images
        Transform panelTransform = inAppPurchaseTransform.FindChild("Panel");

        Transform imagesPanelTransform = panelTransform.FindChild("ImagesPanel");
        // The search stops at the first missing number because Unity treats a null Transform as
        // false. With Image_1, Image_2 and Image_4, only the first two are collected.
        for (int i = 1; imagesPanelTransform.FindChild("Image_" + i); i++)
        {
            var imageTransform = imagesPanelTransform.FindChild("Image_" + i);
            var img = imageTransform.GetComponent<Image>();
            // Each slide starts fully transparent so that Update can fade it in.
            img.color = new Color(1f, 1f, 1f, 0f);
            imageTransform.localPosition = imageTransform.localPosition + new Vector3(Random.Range(-40f, 40f), Random.Range(-40f, 40f), 0f);
            slideList.Add(img);
        }

        //disable it initally
        this.enabled = false;

    }


    public void show(Transform cautionLineTransform)
    {
        this.title = "R-Climber";

        this.titleTransform.gameObject.SetActive(true);
        this.inAppPurchaseTransform.gameObject.SetActive(true);
        this.enabled = true;

        PauseMenu pauseMenu = GetComponent<PauseMenu>();
        pauseMenu.pauseGame = true;
    }

    public void hide()
    {
        this.inAppPurchaseTransform.gameObject.SetActive(false);
        this.confirmationTransform.gameObject.SetActive(false);
        this.enabled = false;

        PauseMenu pauseMenu = GetComponent<PauseMenu>();
        pauseMenu.pauseGame = false;
    }

    protected void showAlert(string label, bool continueButton)
    {

        this.confirmationTransform.gameObject.SetActive(true);

        Transform panelTransform = confirmationTransform.FindChild("Panel_1");
        Transform textTransform = panelTransform.FindChild("Text");
        Text text = textTransform.GetComponent<Text>();
        text.text = label;

        Transform continueTransform = confirmationTransform.FindChild("ContinueButton");
        continueTransform.gameObject.SetActive(continueButton);

    }


    public void backButtonClick()
    {
        storeKitEventListener.dispatchEvent(new InAppPurchaseEvent("upgradeCancel"));
    }


    public void continueButtonClick()
    {
        storeKitEventListener.dispatchEvent(new InAppPurchaseEvent(InAppPurchaseEvent.UPGRADE_ERROR));
    }

    public void restoreButtonClick()
    { 
        // A false result brings up the alert with its continue button visible.
        if (!storeKitEventListener.restore())
        {
            showAlert("No purchase to restore.", true);
        }
    }

    public void upgradeButtonClick()
    {
        if (!storeKitEventListener.purchase())
        {
            showAlert("The upgrade was not purchased.", true);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Unscaled time keeps the slides moving while show has the game paused. After more than
        // one second the index advances, and Clamp holds it at the last slide, so with three
        // images it goes 0, 1, 2, 2.
        nextSlideDelay += Time.unscaledDeltaTime;
        if (nextSlideDelay > 1f)
        {
            this.currentSlideIndex = Mathf.Clamp(currentSlideIndex + 1, 0, slideList.Count - 1);
            nextSlideDelay = 0f;
        }
        var img = this.slideList[currentSlideIndex];
        Color color = img.color;
        // Alpha rises by 2 per second, so each slide is fully shown after half a second. Earlier
        // slides stay visible.
        color.a = Mathf.Clamp01(color.a + 2f * Time.unscaledDeltaTime);

        img.color = color;

    }
    
}
