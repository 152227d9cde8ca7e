/*
 * Login screen that shows a fill-bar progress and, when authentication starts, either raises a
 * StartLogin event or, in debug mode, shows a panel for entering a user id and choosing a server.
 * The user id field filters what is typed into it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ZMainLoginDialog : ZGameDialogBase
{
    public Image progressBar;
    public GameObject loadingNode;
    public Button debugConnectBtn;
    public GameObject debugNode;
    public InputField userIdInput;
    public Dropdown serverDropdown;
    private bool _debug = false;

    public void SetLoadingProgress(float p)
    {
        progressBar.fillAmount = p;
    }

    public void StartAuth()
    {
        // Both branches hide the loading node. Only the normal branch raises the event; the debug
        // branch waits on the debug panel instead.
        if (_debug) {
            loadingNode.SetActive(false);
            debugNode.SetActive(true);
        } else {
            loadingNode.SetActive(false);
            GetEventComp().Send(GameEvents.StartLogin.Create());
        }
    }

    private void Awake()
    {
        var language = ZGameSettings.GetSavedLanguage();
        OnLanguageChange(language);
    }

    private void OnLanguageChange(string lang)
    {
    }

    public void Start()
    {
        _debug = false;
        progressBar.fillAmount = 0f;
        // Every edit goes through OnValueChanged, which writes the filtered text back into the
        // field.
        userIdInput.onValueChanged.AddListener((str)=>{ OnValueChanged(str); });

        if (_debug) {
            loadingNode.SetActive(true);
            debugNode.SetActive(false);
            // When no debug id has been saved, the field falls back to ZUserData.UUID.
            userIdInput.text = PlayerPrefs.GetString("debug.cid", ZUserData.UUID);
            serverDropdown.ClearOptions();
            List<string> l = new List<string>(ZGameConfig.Servers);
            serverDropdown.AddOptions(l);
            serverDropdown.value = 0;
            var env = PlayerPrefs.GetString("debug.serverenv");
            for (int i = 0; i < ZGameConfig.Servers.Length; ++i) {
                // Entries are compared on the part before the first '=', case-insensitively, so
                // "dev=host" matches a saved env of "DEV". A later match overrides an earlier one,
                // and with no match the first entry stays selected.
                if (String.Compare(ZGameConfig.Servers[i].Split('=')[0], env, true) == 0) {
                    serverDropdown.value = i;
                }
            }
        } else {
            loadingNode.SetActive(true);
            debugNode.SetActive(false);
        }
    }

    private void OnValueChanged(string str)
    {
        // \p{Cs} matches UTF-16 surrogate code units, so characters outside the Basic Multilingual
        // Plane, such as most emoji, are removed.
        string straaa = Regex.Replace(str, @"\p{Cs}", string.Empty);
        userIdInput.text = straaa.ToString();
    }

    public void OnDebugConnect()
    {
    }

    private void OnDestroy()
    {
    }
}
