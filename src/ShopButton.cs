/*
 * Toggles the shop info popout, fading it out if it is active and in otherwise. On Start, the shop
 * button text turns light blue when retreat charges are below five. NormalShop.BuyRetreat sets it
 * back to white after a refill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ShopButton : MonoBehaviour
{
    
    public GameObject shopInfoPopout;
    public GameObject baseButton;
    public GameObject checkButton;
    public GameObject rerollButton;
    public TMP_Text shopButtonText;

    private ObjectFadeInOutAnimations _shopPanelAnimations;

    void Start()
    {
        if (MainManager.Instance.GetRetreatCharges() < 5)
        {
            shopButtonText.color = new Color(0.2509804f, 0.7686275f, 1);
        }
        _shopPanelAnimations = shopInfoPopout.GetComponent<ObjectFadeInOutAnimations>();
    }

    public void ShopInfo()
    {
        if( shopInfoPopout.activeSelf)
            _shopPanelAnimations.PanelFadeOut();
        else _shopPanelAnimations.PanelFadeIn();
    }
}
