/*
 * Shows one dot per page in a horizontal layout and highlights the selected page. The _icon placed
 * in the scene is both the first dot and the template for extra dots. Setting count shows, hides
 * or clones dots, and setting index moves the enabled sprite from the old dot to the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class ZPageIndicator : ZComponentBase
{
    public Image _icon;

    public Sprite _enableSprite;
    public Sprite _disableSprite;


    private int _count;
    private int _index;

    private List<Image> _iconList;

    private HorizontalLayoutGroup _layout;
    void Awake()
    {
        _layout = GetComponent<HorizontalLayoutGroup>();
        _layout.childAlignment = TextAnchor.MiddleCenter;

        _iconList = new List<Image>();
        _icon.sprite = _disableSprite;
        _iconList.Add(_icon);
    }
    public int count
    {
        get
        {
            return _count;
        }

        set
        {
            _count = value;
            UpdateIcons();
        }
    }

    public int index
    {
        get
        {
            return _index;
        }

        set
        {
            // The value must lie within the dots created so far; the old dot is reset before the
            // new one is lit.
            _iconList[_index].sprite = _disableSprite;
            _index = value;
            _iconList[_index].sprite = _enableSprite;
        }
    }

    void UpdateIcons()
    {
        if (_iconList.Count == _count)
            return;

        // Shrinking only hides dots, so they are reused when count grows again. Example: with five
        // dots and count 3, dots 3 and 4 are hidden.
        if (_iconList.Count > _count)
        {
            for (int i = 0; i < _iconList.Count; i++)
            {
                _iconList[i].gameObject.SetActive(i < _count);
            }
        }
        else
        {
            for (int i = 0; i < _count; i++)
            {
                if (i < _iconList.Count)
                {
                    _iconList[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = GameObject.Instantiate(_icon.gameObject, transform);
                    _iconList.Add(go.GetComponent<Image>());
                }
            }


        }

    }

}
