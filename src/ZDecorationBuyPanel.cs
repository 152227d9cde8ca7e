/*
 * Shows a purchase prompt next to a furniture group view. initialize fills in the title, the coin
 * or gem icon, the price number and an optional localized description from the group's table
 * entry, resets the panel scale and places it beside the view. onBuy and onCancel both send a
 * TryBuyFurnitureGroup event that carries the view, then start the hide animation. A special price
 * type blocks buying and shows a locked tip instead. Placement picks one of four sides of the
 * view, depending on how close the view's centre is to this panel's own edges.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using DG.Tweening;

public class ZDecorationBuyPanel : ZDecorationPanelBase
{
    public Text furnitureGroupNameText;
    public Text costText;
    public GameObject topTriangle;
    public GameObject bottomTriangle;
    public GameObject leftTriangle;
    public GameObject rightTriangle;
    public GameObject coinIcon;
    public GameObject gemIcon;
    public Text specialDesc;

    /// <summary>
    /// Price type codes read from the group entry: 0 and 1 switch on the coin or gem icon, and 2
    /// makes onBuy refuse with a locked tip.
    /// </summary>
    private const int KEY_PRICE_TYPE_COIN = 0;
    private const int KEY_PRICE_TYPE_GEM = 1;
    private const int KEY_PRICE_TYPE_SPECIAL = 2;

    /// <summary>
    /// Set by initialize and read by onBuy and onCancel, so initialize must run before either
    /// button is handled.
    /// </summary>
    private ZFurnitureGroupView m_view;

    public void initialize(ZFurnitureGroupView view)
    {
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_to_buy"));
        m_view = view;
        var entry = view.GetData().entry;
        ZLocalizeLabel.SetText(furnitureGroupNameText, entry.Title);
        if (coinIcon != null)
            coinIcon.SetActive(entry.PriceType == KEY_PRICE_TYPE_COIN);
        if (gemIcon != null)
            gemIcon.SetActive(entry.PriceType == KEY_PRICE_TYPE_GEM);
        if (costText != null)
            costText.text = entry.PriceNum.ToString();
        string desc = entry.PriceTypeDesc;
        // The literal "_null" is treated like an empty description, so the label keeps whatever
        // text it already had.
        if (null != specialDesc && !string.IsNullOrEmpty(desc) && desc != "_null")
            ZLocalizeLabel.SetText(specialDesc, desc);
        movable.transform.localScale = Vector3.one;
        InitPositionBuy(view);
    }

    public void onBuy()
    {
        // _isClosing is set when the base class starts hiding, so a second click during the hide
        // animation cannot send another buy event.
        if (_isClosing)
            return;
        // The special type only shows the tip: no event is sent and the panel stays open.
        if (m_view.GetData().entry.PriceType == KEY_PRICE_TYPE_SPECIAL)
        {
            ZEventManager.Instance.Send(GameEvents.PromptShowTip.Create(ZLocalizationManager.Instance.Translate("TID_CODE_FURNITURE_LOCKED")));
            return;
        }
        GetEventComp().Send(GameEvents.TryBuyFurnitureGroup.Create(true, m_view));
        PlayHideAnimation();
    }

    public void onCancel()
    {
        if (_isClosing)
            return;
        GetEventComp().Send(GameEvents.TryBuyFurnitureGroup.Create(false, m_view));
        PlayHideAnimation();
    }

    protected void InitPositionBuy(ZFurnitureGroupView view)
    {
        var rectTransform = movable.GetComponent<RectTransform>();
        var parentTransform = GetComponent<RectTransform>();
        var panelRect = GameUtils.GetRelativeBoundRect(parentTransform, rectTransform);
        var bound = view.GetBoundRect(parentTransform);
        var parentRect = GameUtils.GetRelativeBoundRect(parentTransform, parentTransform);
        var bound_center = bound.center;
        // Thresholds scale with the panel, e.g. a 100-tall, 300-wide panel goes above the view
        // when the view centre is within 200 of the parent's bottom, and to a side when within 210
        // of that side.
        float upDownHeight = panelRect.height * 2;
        float leftRightWidth = panelRect.width * 2 / 3f + 10;
        float verticalOffset = 40;
        float horizontalOffset = 40;

        topTriangle.gameObject.SetActive(false);
        bottomTriangle.gameObject.SetActive(false);
        leftTriangle.gameObject.SetActive(false);
        rightTriangle.gameObject.SetActive(false);

        // The order of checks sets priority: near the bottom edge the panel always goes above the
        // view with the bottom triangle, even if the view is also near a side.
        if (bound_center.y - parentRect.yMin < upDownHeight)
        {
            bottomTriangle.SetActive(true);
            rectTransform.localPosition = new Vector3(bound_center.x, bound.yMax + panelRect.height / 2 + horizontalOffset, 0);
        }
        else if (bound_center.x - parentRect.xMin < leftRightWidth)
        {
            // Near the left edge the panel sits right of the view, with a 40-unit gap and the left
            // triangle showing.
            leftTriangle.SetActive(true);
            rectTransform.localPosition = new Vector3(bound.xMax + panelRect.width / 2 + verticalOffset, bound_center.y, 0);
        }
        else if (parentRect.xMax - bound_center.x < leftRightWidth)
        {
            rightTriangle.SetActive(true);
            rectTransform.localPosition = new Vector3(bound.xMin - panelRect.width / 2 - verticalOffset, bound_center.y, 0);
        }
        else
        {
            // Default case: the panel is centred under the view, 40 units below it, with the top
            // triangle.
            topTriangle.gameObject.SetActive(true);
            rectTransform.localPosition = new Vector3(bound.x + bound.width / 2, bound.yMin - panelRect.height / 2 - horizontalOffset, 0);
        }
    }
}
