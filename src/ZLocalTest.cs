/*
 * Test component that numbers eighteen buttons under btnList from 1 to 18 and sends each click to
 * onClick with that button's number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZLocalTest : MonoBehaviour
{
    #region --kk

    void Start()
    {
        for (int i = 1; i <= 18; ++i)
        {
            // Each lambda needs its own copy, because a C# for-loop variable is shared by all
            // iterations; capturing i directly would hand every button 19.
            int localId = i;
            Text text1 = this.transform.Find("btnList/btnInit (" + localId + ")/Text").GetComponent<Text>();
            text1.text = i.ToString();
            this.transform.Find("btnList/btnInit (" + localId + ")").GetComponent<Button>().onClick.AddListener(() => { onClick(localId); });
        }
    }

    void onClick(int buttonID)
    {
        if (buttonID == 1)
        {
        }
    }

    void testIosVerification()
    {

    }

    void Update()
    {
    }

    public void MakeHTTPRequest(string url, string param, Action<bool, string> onRequestResult)
    {
    }

    #endregion
}
