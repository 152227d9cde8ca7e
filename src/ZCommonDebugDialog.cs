/*
 * Provides an in-game debug overlay. Load instantiates its prefab under a Canvas found from the UI
 * manager. Awake fills a key/value dictionary with build and runtime facts, renders it into
 * logLabel, and subscribes to events that add or replace entries. Update polls a few runtime
 * values and re-renders when they change, and Unity log exceptions are written to an "error" entry
 * that forces the panel open. SetupButtons clones a button template and an input-field template
 * into a tool list, where each input field writes to a captured local that the button after it
 * reads. A separate text shows dialog push/pop history, the current UI stack and intro state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ZCommonDebugDialog : ZComponentBase
{
    /// <summary>
    /// Awake starts this container hidden; OnShow flips it, and HandleException forces it visible.
    /// </summary>
    public GameObject panel;
    public GameObject scrollInfo;
    public GameObject scrollLog;
    public Text logLabel;
    public Text systemLogLabel;
    /// <summary>
    /// Used twice: as the first button, which gets the clear action, and as the prototype that
    /// AddButton clones. Clones are parented to the same transform as later siblings.
    /// </summary>
    public Button buttonTemplate;
    /// <summary>
    /// Only a prototype for AddInputField clones; the template itself gets no callback.
    /// </summary>
    public InputField iptTemplate;

    public GameObject uiInfoPanel;
    public Text uiInfoText;

    private bool fadeIn = false;

    /// <summary>
    /// Keys are unique, so an event that reuses a key replaces that line instead of adding another.
    /// </summary>
    private Dictionary<string, string> _logDict = new Dictionary<string, string>();
    /// <summary>
    /// Reused for every render; UpdateDict resets its Length instead of allocating a new builder.
    /// </summary>
    private StringBuilder _strBuf = new StringBuilder();

    /// <summary>
    /// Only appended to, one line per push or pop, and read whole by UpdateUIInfoDebug.
    /// </summary>
    private StringBuilder _strUIHistory = new StringBuilder();
    private StringBuilder _strUIInfoBuf = new StringBuilder();

    /// <summary>
    /// Does nothing if GameUtils.FindParentType returns no Canvas for the UI manager's transform,
    /// or if the prefab is absent from Resources.
    /// </summary>
    public static void Load()
    {
        var root = GameUtils.FindParentType<Canvas>(ZUIManager.Instance.transform);
        if (root == null)
        {
            return;
        }

        var go = Resources.Load<GameObject>("Dialogs/Common_Debug_Dialog");
        if (go == null)
        {
            return;
        }

        var clone = GameObject.Instantiate(go) as GameObject;
        clone.SetActive(true);
        // Passing false for worldPositionStays keeps the prefab's local layout values relative to
        // the canvas instead of preserving its world position.
        clone.transform.SetParent(root.transform, false);
    }

    /// <summary>
    /// Rebuilds the whole label from every entry, one "key: value" line each. A key "lang" with
    /// value "en" becomes the line "lang: en".
    /// </summary>
    private void UpdateDict()
    {
        _strBuf.Length = 0;
        var itr = _logDict.GetEnumerator();
        while (itr.MoveNext())
        {
            _strBuf.Append(itr.Current.Key);
            _strBuf.Append(": ");
            _strBuf.Append(itr.Current.Value);
            _strBuf.Append("\n");
        }
        this.logLabel.text = _strBuf.ToString();
    }

    /// <summary>
    /// Entries are seeded with Add before any listener is registered. Add throws on an existing
    /// key, while the handlers use the indexer, which inserts or overwrites.
    /// </summary>
    void Awake()
    {
        // Initial state: the info scroll is shown, the log scroll is hidden, and the panel stays
        // closed until OnShow or an exception.
        this.scrollInfo.SetActive(true);
        this.scrollLog.SetActive(false);
        this.panel.SetActive(false);

        _logDict.Add("env", ZGameConfig.BuildEnv + ":" + ZGameConfig.BuildNumber);
        _logDict.Add("native ver", 4.ToString());
        _logDict.Add("server", ZGameConfig.MainServer);
        _logDict.Add("user id", Singleton<ZGameRuntime>.Instance.userData.GetUserId());
        _logDict.Add("last dlg", Singleton<ZUIManager>.Instance.lastTimePushDialogName);
        _logDict.Add("ab test", Singleton<ZGameRuntime>.Instance.currentABTestGroup.ToString());
        // The story logic may be absent. The key is still created, with an empty value, so that
        // Update's TryGetValue finds it once the logic appears.
        if (Singleton<ZGameRuntime>.Instance.GetLogic<ZStoryLogic>() != null)
        {
            _logDict.Add("story id", Singleton<ZGameRuntime>.Instance.GetLogic<ZStoryLogic>().CurrentStoryId());
        }
        else
        {
            _logDict.Add("story id", string.Empty);
        }
        this.UpdateDict();

        var evtComp = GetEventComp();
        // A push or pop appends one line such as "(Push) Shop". "(Pop)  " carries two spaces so
        // that both prefixes are seven characters wide. Any other mode appends nothing but still
        // refreshes the UI-info text.
        evtComp.Listen<DebugEvents.DebugUIInfo>(
            (evt) =>
            {
                var mode = evt.uiInfoMode;
                if (mode == DebugEvents.UIINFO_MODE.pushDlg)
                {
                    _strUIHistory.Append("(Push) ");
                    _strUIHistory.Append(evt.name + "\n");
                }
                else if (mode == DebugEvents.UIINFO_MODE.popDlg)
                {
                    _strUIHistory.Append("(Pop)  ");
                    _strUIHistory.Append(evt.name + "\n");
                }

                UpdateUIInfoDebug();
            });

        // Lets other code publish any key/value pair; a new key adds a line and an existing key
        // overwrites it.
        evtComp.Listen<GameEvents.DebugSetValue>(evt =>
        {
            _logDict[evt.key] = evt.value;
            this.UpdateDict();
        });

        evtComp.Listen<ZSettingEvents.CurrentLanguage>(evt =>
        {
            _logDict["lang"] = evt.lang;
            this.UpdateDict();
        });

        // Responses are keyed by the command text, so repeating a command replaces its earlier
        // response line.
        evtComp.Listen<GameEvents.DebugAdminResponce>(evt =>
        {
            _logDict[evt.cmd] = evt.resp;
            this.UpdateDict();
        });

        this.SetupButtons();

        // Unity raises this for every logged message; HandleException keeps only exceptions.
        Application.logMessageReceived += HandleException;
    }

    /// <summary>
    /// Runs every frame. "last dlg" and "ab test" re-render only when the new string differs from
    /// the stored one. "story id" is rewritten and re-rendered on every frame in which the story
    /// logic exists.
    /// </summary>
    void Update()
    {
        string orgValue;
        string newValue;
        // TryGetValue matters after the clear button empties the dictionary: these keys are then
        // absent and are no longer refreshed here.
        if (_logDict.TryGetValue("last dlg", out orgValue))
        {
            newValue = Singleton<ZUIManager>.Instance.lastTimePushDialogName;
            if (orgValue != newValue)
            {
                _logDict["last dlg"] = newValue;
                UpdateDict();
            }
        }

        orgValue = Singleton<ZGameRuntime>.Instance.currentABTestGroup.ToString();
        if (_logDict.TryGetValue("ab test", out orgValue))
        {
            newValue = Singleton<ZGameRuntime>.Instance.currentABTestGroup.ToString();
            if (orgValue != newValue)
            {
                _logDict["ab test"] = newValue;
                UpdateDict();
            }
        }

        if (_logDict.TryGetValue("story id", out orgValue))
        {
            if (Singleton<ZGameRuntime>.Instance.GetLogic<ZStoryLogic>() != null)
            {
                orgValue = Singleton<ZGameRuntime>.Instance.GetLogic<ZStoryLogic>().CurrentStoryId();
                _logDict["story id"] = orgValue;
                UpdateDict();
            }
        }
    }

    /// <summary>
    /// Each exception's message and stack trace are joined by a newline under the single key
    /// "error", so a new exception replaces the previous one. The panel is opened even if the user
    /// had closed it.
    /// </summary>
    void HandleException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            var sb = new StringBuilder(condition);
            sb.Append('\n');
            sb.Append(stackTrace);
            _logDict["error"] = sb.ToString();
            this.UpdateDict();
            this.panel.SetActive(true);
        }
    }

    /// <summary>
    /// The caption goes to the first Text that GameUtils.FindChildTypeRecursive returns under the
    /// button. AddListener adds to existing listeners, so calling this twice on one button stacks
    /// both callbacks.
    /// </summary>
    void SetButton(Button button, string text, UnityEngine.Events.UnityAction callback)
    {
        var label = GameUtils.FindChildTypeRecursive<Text>(button.transform);
        label.text = text;
        button.onClick.AddListener(callback);
    }

    void SetInputField(InputField ipt, UnityEngine.Events.UnityAction<string> callback)
    {
        ipt.onEndEdit.AddListener(callback);
    }

    /// <summary>
    /// The clone takes its template's caption, which SetButton then overwrites with the given text.
    /// </summary>
    void AddButton(string text, UnityEngine.Events.UnityAction callback)
    {
        var go = GameObject.Instantiate(buttonTemplate.gameObject) as GameObject;
        go.transform.SetParent(this.buttonTemplate.transform.parent, false);
        this.SetButton(go.GetComponent<Button>(), text, callback);
    }

    /// <summary>
    /// Each clone is parented beside the template and gets its own end-edit callback.
    /// </summary>
    void AddInputField(UnityEngine.Events.UnityAction<string> callback)
    {
        var go = GameObject.Instantiate(iptTemplate.gameObject) as GameObject;
        go.transform.SetParent(this.iptTemplate.transform.parent, false);
        this.SetInputField(go.GetComponent<InputField>(), callback);
    }

    /// <summary>
    /// The template button becomes the clear action, and every AddButton after it creates a clone.
    /// An input field and the button that follows it share a local captured by both lambdas.
    /// onEndEdit stores the committed text and the button reads it on click, so the button sees
    /// only text whose editing has ended.
    /// </summary>
    void SetupButtons()
    {
        this.SetButton(
            this.buttonTemplate,
            "清除",
            () =>
            {
                // Clearing removes the polled keys too, so Update stops refreshing them. Event
                // handlers and exceptions recreate only the keys they write.
                this._logDict.Clear();
                this.logLabel.text = string.Empty;
            });

        // Both are captured once, at setup. Lambdas that use userData act on the object that
        // existed then, while the others re-read the singleton on each click.
        var evtComp = this.GetEventComp();
        var userData = Singleton<ZGameRuntime>.Instance.userData;

        // energy
        this.AddButton("加能量",
            () =>
            {
                // Adds one energy only while the current value is below MaxEnergy from the config
                // entry with ID 1; at or above that cap the click does nothing.
                if (userData.energyData.curValue < ZTableManager.Instance.GetGameConfigByID(1).MaxEnergy)
                    evtComp.Send(GameEvents.UserAddItemWithAnim.Create(
                        ZUserData.ItemType.ENERGY, 1, "tool"));
            });

        this.AddButton("减能量",
            () =>
            {
                userData.energyData.DecreaseEnergy(1);
            });

        // Gainz
        this.AddButton("加金币",
            () =>
            {
                // Currency changes are sent as events with source "tool" rather than written to
                // user data directly; a negative amount subtracts.
                evtComp.Send(GameEvents.UserAddItemWithAnim.Create(
                    ZUserData.ItemType.COIN, 100000, "tool"));
            });

        this.AddButton("减金币",
            () =>
            {
                evtComp.Send(GameEvents.UserAddItemWithAnim.Create(
                    ZUserData.ItemType.COIN, -100000, "tool"));
            });

        // Diamond
        this.AddButton("加钻石",
            () =>
            {
                evtComp.Send(GameEvents.UserAddItemWithAnim.Create(
                    ZUserData.ItemType.GEM, 10000, "tool"));
            });

        this.AddButton("减钻石",
            () =>
            {
                evtComp.Send(GameEvents.UserAddItemWithAnim.Create(
                    ZUserData.ItemType.GEM, -10000, "tool"));
            });

        this.AddButton("加等级",
            () =>
            {
                evtComp.Send(GameEvents.ChangeUserLevel.Create(1, "tool"));
            });

        this.AddButton("减等级",
            () =>
            {
                evtComp.Send(GameEvents.ChangeUserLevel.Create(-1, "tool"));
            });

        this.AddButton("金币钻石清0",
            () =>
            {
                // Subtracts each current balance to reach zero. With 500 coins, ModifyCoins(-500)
                // leaves 0, and gems are handled the same way.
                var userItem = Singleton<ZGameRuntime>.Instance.userData.GetCoins();
                Singleton<ZGameRuntime>.Instance.userData.ModifyCoins(-userItem);
                Singleton<ZGameRuntime>.Instance.userData.ModifyGems(-Singleton<ZGameRuntime>.Instance.userData.GetGems());
            });


        this.AddButton("清空三消道具", () =>
        {
            var m3data = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
            m3data.ClearBoosters();
        });

        this.AddButton("恢复能量数据", () =>
        {
            var energyData = Singleton<ZGameRuntime>.Instance.userData.energyData;
            energyData.StuffUpEnergy();
        });

        this.AddButton("加5秒无限能量", () =>
        {
            Singleton<ZGameRuntime>.Instance.GetLogic<ZUserDataLogic>().AddUnlimitedEnergyTime(5);
        });

        this.AddButton("加1分钟无限能量", () =>
        {
            Singleton<ZGameRuntime>.Instance.GetLogic<ZUserDataLogic>().AddUnlimitedEnergyTime(60);
        });

        this.AddButton("加10分钟无限能量", () =>
        {
            Singleton<ZGameRuntime>.Instance.GetLogic<ZUserDataLogic>().AddUnlimitedEnergyTime(600);
        });

        this.AddButton("模拟Gen2Coin操作", () =>
        {
            var eventData =
                GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, 1100,
                    (bool costSuccessful) =>
                    {
                        if (costSuccessful)
                        {
                        }
                    }
                );

            Singleton<ZEventManager>.Instance.Send(eventData);
        });

        this.AddButton("清空房屋数据",
            () =>
            {
                evtComp.Send(GameEvents.ClearCurrentRoomData.Create());
            });

        // Holds the last committed text of the next input field; the task-progress button converts
        // it with Convert.ToInt32.
        string taskId = string.Empty;
        this.AddInputField(
            (tId) =>
            {
                taskId = tId;
            });

        this.AddButton(
            "任务进度+1",
            () =>
            {
                Debug.LogWarning("Task " + taskId);
                evtComp.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(taskId), 1));
            });

        // Read by the set-level button below, which converts it with Convert.ToInt32.
        string level = string.Empty;
        this.AddInputField(
            (lv) =>
            {
                level = lv;
            });

        this.AddButton("设置当前等级",
            () =>
            {
                Singleton<ZGameRuntime>.Instance.userData.SetLevel(Convert.ToInt32(level));
            });

        this.AddButton("体力全满道具+1", () =>
        {
            var utilData = ZGameRuntime.Instance.userData.m3UserData;
            utilData.AddBoosterCount("fill_energy", 1);
        });

        // Treats an unset PlayerPrefs key as 0, so two clicks from unset store 2.
        this.AddButton("加一天normal", () =>
        {
            var moveDay = PlayerPrefs.GetInt(ZTimeUtils.KEY_NORMAL_TIME_OFFSET_DAY, 0);
            moveDay = moveDay + 1;
            PlayerPrefs.SetInt(ZTimeUtils.KEY_NORMAL_TIME_OFFSET_DAY, moveDay);
        });

        this.AddButton("清除本地时间检查", () =>
        {
            ZTimeUtils.ClearLocalTimeOffsetCache();
        });

        this.AddButton("重置改名次数", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.nameChangedTimes = 0;
        });

        this.AddButton("7days清除", () =>
        {
            ZGameRuntime.Instance.userData.sevenDaysData.Reset();
        });

        this.AddButton("下一天", () =>
        {
            // Zeroes the last refresh time and the two stored pop dates.
            ZGameRuntime.Instance.userData.lastRefreshNormalTime = 0;

			PlayerPrefs.SetInt ("beginner_pack_pop_date", 0);
			PlayerPrefs.SetInt ("seven_days_pop_date", 0);
        });

        this.AddButton("测试notify", () =>
        {
            ZGameRuntime.Instance.GetLogic<ZNotificationLogic>().OnApplicationPause(true);
        });

        // Marks all FTE and story data as done, broadcasts both force-finish events, then calls
        // OnShow.
        this.AddButton("屏蔽引导剧情", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.DebugSetAllFTEData();
            Singleton<ZGameRuntime>.Instance.userData.DebugSetAllStoryPassed();

            evtComp.Send(GameEvents.FteForceFinishAll.Create());
            evtComp.Send(GameEvents.StoryForceFinishAll.Create());

            // OnShow flips the panel's visibility, so if the panel is open when this runs, it
            // closes.
            this.OnShow();
        });

        this.AddButton("清除引导和剧情数据", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.SwapStoryAndFTEData();
        });

        this.AddButton("最后一步", () =>
        {
            evtComp.Send(GameEvents.StoryJumpToLastStep.Create());
        });

        this.AddButton("清空等级宝箱", () =>
        {
            // NotifyDataChange follows the field write so that listeners of user data see the
            // cleared chest id.
            Singleton<ZGameRuntime>.Instance.userData.currentLevelChestId = -1;
            Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
        });

        this.AddButton("打印评分条件信息", () =>
        {
            evtComp.Send(GameEvents.DumpRateInfo.Create());
        });

        this.AddButton("清空日常", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.dailyTaskData.RefreshDailyTask(true);
            Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
        });

        this.AddButton("打印广告信息", () =>
        {
        });

        this.AddButton("+BannerTest", () =>
        {
        });


        this.AddButton("清理fb绑定领奖状态", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.HasBoundFb = false;
        });

        this.AddButton("Save", () =>
        {
            this.GetEventComp().Send(GameEvents.DebugSaveData.Create());
        });

        this.AddButton("Load", () =>
        {
            this.GetEventComp().Send(GameEvents.DebugLoadData.Create());
        });

        // Sends two mails to the current user. The first has title parameter 1, a message and
        // three rewards; the second has parameter 2 and empty MailData. After a one-second Delay
        // it requests a fetch from the server.
        this.AddButton("发系统邮件",
            () =>
            {
                var curUserData = Singleton<ZGameRuntime>.Instance.userData;

                // After SetField below, title_params holds {"p":[1]}.
                var titleParams = JSONObject.Create(JSONObject.Type.ARRAY);
                titleParams.Add(1);

                var system = new ZJson.MailContent
                {
                    title_id = "system title {0}",
                    title_params = new JSONObject(JSONObject.Type.OBJECT),
                };
                system.title_params.SetField("p", titleParams);
                system.type = "system";
                system.message = "System message";
                system.data = new ZJson.MailData()
                {
                    rewards = new List<ZJson.MailDataReward>()
                    {
                        new ZJson.MailDataReward()
                        {
                            itemId = 1, itemCount = 100
                        },
                        new ZJson.MailDataReward()
                        {
                            itemId = 2, itemCount = 200
                        },
                        new ZJson.MailDataReward()
                        {
                            itemId = 3, itemCount = 300
                        }
                    }
                };

                evtComp.Send(GameEvents.MailSend.Create(system, curUserData.GetUserId()));

                // The second mail uses fresh objects, and its title_params becomes {"p":[2]}.
                titleParams = JSONObject.Create(JSONObject.Type.ARRAY);
                titleParams.Add(2);

                system = new ZJson.MailContent
                {
                    title_id = "system title {0}",
                    title_params = new JSONObject(JSONObject.Type.OBJECT),
                };
                system.title_params.SetField("p", titleParams);
                system.type = "system";
                system.data = new ZJson.MailData();

                evtComp.Send(GameEvents.MailSend.Create(system, curUserData.GetUserId()));

                this.Delay(1.0f, () =>
                {
                    evtComp.Send(GameEvents.MailFetchFromServer.Create());
                });
            }
        );

        this.AddButton("发体力邮件",
            () =>
            {
                var curUserData = Singleton<ZGameRuntime>.Instance.userData;
                evtComp.Send(GameEvents.MailSendEnergy.Create(new List<string>() { curUserData.GetUserId() }));

                this.Delay(1.0f, () =>
                {
                    evtComp.Send(GameEvents.MailFetchFromServer.Create());
                });
            }
        );

        this.AddButton("分享给FB好友",
            () =>
            {
                evtComp.Send(GameEvents.ShareToFbMessenger.Create());
            });

        this.AddButton("清空月度签到",
            () =>
            {
                Singleton<ZGameRuntime>.Instance.userData.monthlySignInData.ForceRefreshMonth();
                PlayerPrefs.SetInt("MONTHLY_SIGNIN_POPPED", 0);
            });

        this.AddButton("一键过关",
            () =>
            {
                // Both erase buttons act only when ZEraseManager has a controller; otherwise a
                // click does nothing.
                var eraseCtrl = TaldaVel.ZEraseManager.Instance.eraseController;
                if (eraseCtrl != null)
                {
                    // The true flag is passed together with the controller's runtime in the finish
                    // event.
                    this.GetEventComp().Send(GameEvents.EraseGameFinish.Create(eraseCtrl.eraseRuntime, true));
                }
            });

        this.AddButton("减步数",
            () =>
            {
                var eraseCtrl = TaldaVel.ZEraseManager.Instance.eraseController;
                if (eraseCtrl != null)
                {
                    eraseCtrl.eraseRuntime.CostMoveOrTime(10);
                }
            });

        // Starts at 0, so pressing the set-coins button before committing any input sets coins to
        // 0.
        long coinVal = 0;
        this.AddInputField((val) =>
        {
            coinVal = Convert.ToInt64(val);
        });

        this.AddButton("设置金币", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.SetCoins(coinVal);
        });

        AddButton("清空拍照教程标记", () =>
        {
            evtComp.Send(GameEvents.ZGTP_ClearFtueShowFlag.Create());
        });

        this.AddButton("解锁新房间2", () =>
        {
            ZTableStory.Entry storyEntry = ZTableManager.Instance.GetStoryByID("room1_unlock_room2");
            // PushDialog's result is cast with as and then initialized with the story entry looked
            // up above.
            var mainNewRoom = Singleton<ZUIManager>.Instance.PushDialog("Main_New_Room_Dialog") as ZMainNewRoomDialog;
            mainNewRoom.initialize(storyEntry);
        });

        this.AddButton("解锁新房间3", () =>
        {
            ZTableStory.Entry storyEntry = ZTableManager.Instance.GetStoryByID("room1_unlock_room3");
            var mainNewRoom = Singleton<ZUIManager>.Instance.PushDialog("Main_New_Room_Dialog") as ZMainNewRoomDialog;
            mainNewRoom.initialize(storyEntry);
        });

        this.AddButton("Test",
            () =>
            {
                evtComp.Send(GameEvents.ShowUserConflict.Create());
            });

        string delta = string.Empty;
        this.AddInputField((inputDelta) =>
        {
            delta = inputDelta;
        });

        // Parses the committed text with int.Parse, adds it to activity, then sends both refresh
        // events.
        this.AddButton("任务活跃度", () =>
        {
            Singleton<ZGameRuntime>.Instance.userData.dailyTaskData.AddActivity(int.Parse(delta));
            evtComp.Send(GameEvents.DailyTaskListRefreshAll.Create());
            evtComp.Send(GameEvents.DailyTaskActivityRefreshed.Create());

        });

        string abtestGroup = string.Empty;
        this.AddInputField((group) =>
        {
            abtestGroup = group;
        });

        // Writes the saved group and the runtime current group. On its next frame, Update sees a
        // new "ab test" string and re-renders.
        this.AddButton("ABTest", () =>
        {
            var groupInt = Convert.ToInt32(abtestGroup);
            Singleton<ZGameRuntime>.Instance.userData.abTestGroup = groupInt;
            Singleton<ZGameRuntime>.Instance.currentABTestGroup = groupInt;
        });

        string deltaTime = string.Empty;
        this.AddInputField((inputDelta) =>
        {
            deltaTime = inputDelta;
        });

        // Does nothing while the field is empty; otherwise the text is parsed as an int offset.
        this.AddButton("localTimeOffset", () =>
        {
            if (!string.IsNullOrEmpty(deltaTime))
                ZTimeUtils.SetDebugServerLocalTimeOffset(int.Parse(deltaTime));
        });
    }

    /// <summary>
    /// Toggles the panel. The UI-info text is rebuilt only when opening, and push/pop events keep
    /// it updated while the panel is open.
    /// </summary>
    public void OnShow()
    {
        var showFlag = !this.panel.activeSelf;
        this.panel.SetActive(showFlag);
        if (showFlag)
        {
            this.UpdateUIInfoDebug();
        }
    }

    /// <summary>
    /// Accepts "client:&lt;name&gt;". "client:command" splits into ["client","command"] and
    /// re-renders the label. "server:x", a bare "client" or an unknown name does nothing. Split
    /// always yields at least one element, so parts[0] is safe.
    /// </summary>
    void OnClientCmd(string cmd)
    {
        var parts = cmd.Split(':');
        if (parts[0] != "client")
        {
            return;
        }

        if (parts.Length < 2)
        {
            return;
        }

        var com = parts[1];
        switch (com)
        {
            case "command":
                this.UpdateDict();
                break;
        }
    }

    /// <summary>
    /// Builds three sections: the push/pop history, the UI stack dump from ZUIManager, and intro
    /// status. The intro values are fetched every time but are printed only while an intro is
    /// running.
    /// </summary>
    private void UpdateUIInfoDebug()
    {
        _strUIInfoBuf.Length = 0;
        _strUIInfoBuf.Append("Histroy UI status ===> \n");
        _strUIInfoBuf.Append(_strUIHistory.ToString());
        _strUIInfoBuf.Append("\n");

        var currentDialog = Singleton<ZUIManager>.Instance.DumpUIStack();
        _strUIInfoBuf.Append("Current UI Stack ===> \n");
        _strUIInfoBuf.Append(currentDialog);
        _strUIInfoBuf.Append("\n");

        _strUIInfoBuf.Append("Intro Status ===> \n");
        var running = Singleton<ZGameRuntime>.Instance.GetIntroRunningGroup();
        var runningStep = Singleton<ZGameRuntime>.Instance.GetIntroRunningStepName();
        var maskActive = Singleton<ZGameRuntime>.Instance.IsIntroMaskActive();
        if (Singleton<ZGameRuntime>.Instance.IsIntroRunning())
        {
            _strUIInfoBuf.Append("intro group is : " + running + "\n");
            _strUIInfoBuf.Append("intro step is : " + runningStep + "\n");
            _strUIInfoBuf.Append("is mask active : " + maskActive + "\n");
        }
        else
        {
            _strUIInfoBuf.Append("There is no intro\n");
        }

        uiInfoText.text = _strUIInfoBuf.ToString();
    }
}
