/*
 * In-app store dialog listing offer packs and gem bundles. Init builds one item per offer from
 * prefab copies and records each with its table entry in _allItems. After the layout is measured,
 * all items are hidden, and only the first few reappear through delayed open animations. OnExpand
 * turns scrolling on and reveals every item in table Order. A verified purchase closes the dialog,
 * and closing plays close animations on visible items before popping it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ZMainShopDialog : ZGameDialogBase
{
    public enum FromWhere
    {
        noGem,
        popUp,
        iapShop
    }

    public GameObject gemPrefab;

    public GameObject packagePrefab;

    public GameObject expandButton;

    public RectTransform layoutRoot;

    public ScrollRect scrollRect;

    public RectTransform contentRootParent;

    public RectTransform contentRoot;

    /// <summary>
    /// Every created offer item paired with its store table entry; OnExpand and OnClose rely on it.
    /// </summary>
    private readonly List<Item> _allItems = new List<Item>();

    private bool _hasPurchaseAction;

    private string _slot;

    /// <summary>
    /// Seconds between consecutive open animations.
    /// </summary>
    private float AnimInterval = 0.05f;

    private class Item
    {
        public ZComponentBase comp;

        public ZTableIapStore.Entry entry;

        public Item(ZComponentBase comp, ZTableIapStore.Entry entry)
        {
            this.comp = comp;
            this.entry = entry;
        }
    }

    public void SetSlot(string slot)
    {
        _slot = slot;
    }

    private void Awake()
    {
        // Scrolling stays off until OnExpand.
        scrollRect.enabled = false;
    }

    private void Start()
    {
        Init();
        ZGameEventComponent eventComp = GetEventComp();
        eventComp.Listen<GameEvents.IAP_PurchaseVerified>(delegate (GameEvents.IAP_PurchaseVerified evt)
        {
            if (base.gameObject != null)
            {
                OnClose();
            }
        });
    }

    public bool hasPurchaseAction
    {
        set
        {
            _hasPurchaseAction = value;
        }
    }

    private void Init()
    {
        _allItems.Clear();
        var _beginnerOffers = new ZShopShowItems("beginner");
        var _packOfferList = new ZShopShowItems("package");
        var _gemOfferList = new ZShopShowItems("gem");
        // Beginner offers are kept only if never bought and still time-limited with time left; all
        // package offers follow them.
        List<ZTableIapStore.Entry> _beginnerOfferList = _beginnerOffers.GetFullList()
                .Where(e => ZGameTableTools.GetPurchaseCount(e) == 0 && ZGameTableTools.GetPackLeftTime(e) > 0)
                .ToList();
        _beginnerOfferList.AddRange(_packOfferList.GetFullList());
        packagePrefab.SetActive(false);
        float delay = 0f;
        for (int i = 0; i < _beginnerOfferList.Count; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(packagePrefab, packagePrefab.transform.parent, false);
            ZShopPackItem comp = obj.GetComponent<ZShopPackItem>();
            // Only the first two packs are scheduled to show, and each advances the delay. With
            // two packs they open at 0 and 0.05.
            if (i < 2)
            {
                obj.SetActive(true);
                PlayOpenAnim(comp, delay);
                delay += AnimInterval;
            }
            else
            {
                obj.SetActive(false);
            }
            comp.Init(_beginnerOfferList[i], this, _slot);
            _allItems.Add(new Item(comp, _beginnerOfferList[i]));
        }
        List<ZTableIapStore.Entry> _jewelOfferList = _gemOfferList.GetFullList();
        gemPrefab.SetActive(false);
        for (int j = 0; j < _jewelOfferList.Count; j++)
        {
            GameObject obj2 = UnityEngine.Object.Instantiate(gemPrefab, gemPrefab.transform.parent, false);
            ZShopGemItem comp2 = obj2.GetComponent<ZShopGemItem>();
            // Only the first four gem items are scheduled, and the delay advances after every
            // second one. After two packs the gems open at 0.1, 0.1, 0.15 and 0.15.
            if (j < 4)
            {
                obj2.SetActive(true);
                PlayOpenAnim(comp2, delay);
                if (j % 2 == 1)
                {
                    delay += AnimInterval;
                }
            }
            else
            {
                obj2.SetActive(false);
            }
            comp2.Init(_jewelOfferList[j], this, _slot);
            _allItems.Add(new Item(comp2, _jewelOfferList[j]));
        }
        // The layout is rebuilt now so the widths are real before contentRoot is centred inside
        // its parent.
        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRoot);
        float x = (contentRootParent.rect.width - contentRoot.rect.width) / 2f;
        contentRoot.anchoredPosition = new Vector2(x, 0f);
        // Items active for the measurement are hidden again; the delayed PlayOpenAnim calls turn
        // them back on.
        foreach (var item in _allItems)
        {
            if (item.comp.gameObject.activeSelf)
            {
                item.comp.gameObject.SetActive(false);
            }
        }
    }

    public void OnExpand()
    {
        scrollRect.enabled = true;
        float delay = 0f;
        // Sorts ascending by entry Order, and sibling indices follow so the layout shows that
        // order.
        _allItems.Sort((Item a, Item b) => a.entry.Order - b.entry.Order);
        for (int i = 0; i < _allItems.Count; i++)
        {
            var item = _allItems[i];
            _allItems[i].comp.gameObject.SetActive(false);
            _allItems[i].comp.transform.SetSiblingIndex(i);
            // Each item is hidden and reopened 0.05 s after the previous one, so the whole list
            // reveals in sequence.
            PlayOpenAnim(_allItems[i].comp, delay);
            delay += AnimInterval;
        }

        expandButton.SetActive(false);
        LayoutRebuilder.MarkLayoutForRebuild(layoutRoot);
    }

    public override void OnClose()
    {
        // Only items visible now get a close animation, started 0.1 s later, while the pop request
        // goes out at once.
        foreach (var item in _allItems)
        {
            if (item.comp.gameObject.activeSelf)
            {
                PlayCloseAnim(item.comp, 0.1f);
            }
        }
        System.Action _callback = delegate ()
        {
            if (!_hasPurchaseAction)
            {
                GetEventComp();
            }
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, _callback);
    }

    /// <summary>
    /// After delay seconds, activates the item, plays its open animation and marks the layout for
    /// rebuild so the new size is picked up.
    /// </summary>
    public void PlayOpenAnim(ZComponentBase comp, float delay)
    {
        MonoBehaviourExt.Delay(this, delay, delegate ()
        {
            comp.gameObject.SetActive(true);
            comp.PlayAnimation("form_mid_open");
            LayoutRebuilder.MarkLayoutForRebuild(layoutRoot);
        });
    }

    public void PlayCloseAnim(ZComponentBase comp, float delay)
    {
        MonoBehaviourExt.Delay(this, delay, delegate ()
        {
            comp.PlayAnimation("form_mid_close");
        });
    }
}
