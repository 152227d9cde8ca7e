/*
 * Builds the images and dialogs used to share game moments, and reports back when a native share
 * finishes. Game events either capture the room through an offscreen camera into JPG files, or
 * choose a share table entry and open the share dialog. Each trigger path sets _message and
 * _shareKey first and then calls ShowShareDialog. ShowShareDialog composes the picture in
 * _finalRt, builds the link from GetUrl, and saves and sends the image only when the user
 * confirms. _curShareId remembers the last dialog so the SDK callback can tag ShareCompleted with
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ZShareLogic : ZLogicBase
{
    private GameObject _captureRoot;
    private Canvas _canvas;
    private Camera _camera;
    private int _failCount;
    /// <summary>
    /// Share id checked by GetUrl to add the image argument. The SharePhoto handler also uses it to
    /// open the room-photo dialog.
    /// </summary>
    private string _roomPhotoShareId = "room_photo_share";
    /// <summary>
    /// Set by ShowShareDialog. Read later by the native-share callback, so it always names the most
    /// recently opened dialog.
    /// </summary>
    private string _curShareId = string.Empty;
    private const int IMAGE_WIDTH = 1200;
    private const int IMAGE_HEIGHT = 630;
    /// <summary>
    /// Dialog text prepared by a trigger path. When it is null, ShowShareDialog falls back to the
    /// entry's translated Desc.
    /// </summary>
    private string _message;
    /// <summary>
    /// Optional key appended to the share URL. Null means no key argument.
    /// </summary>
    private string _shareKey = string.Empty;
    /// <summary>
    /// Composed share picture, IMAGE_WIDTH by IMAGE_HEIGHT. It is allocated once and redrawn for
    /// every dialog.
    /// </summary>
    private RenderTexture _finalRt;
    /// <summary>
    /// Last texture kept by ToJpg with destroy set to false. SharePhoto only opens a dialog once
    /// this is set.
    /// </summary>
    private Texture2D _shareTex;
    private string _shareTexName;

    protected override void registerEvents()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.ShareCaptureImage>(evt =>
        {
            // Each request renders twice. First the caller's file at the caller's size is saved to
            // disk and reported through onSaveDone. Then a fixed-size share copy is made that
            // fills _shareTex and _shareTexName.
            CaptureImage(evt.fileName, evt.onSaveDone, evt.needAdjustRoomUis, evt.width, evt.height, false);
            CaptureImage("shareEditor.jpg", evt.onSaveDone, evt.needAdjustRoomUis, IMAGE_WIDTH, IMAGE_HEIGHT, true);
        });
        ec.Listen<GameEvents.ShareNormal>(evt => ShareNormal(evt.id));
        ec.Listen<GameEvents.ShareM3WinConstant>(evt =>
        {
            var id = "m3_win_constant";
            var entry = ZTableManager.Instance.GetShareByID("m3_win_constant");
            _message = GetWinContantMessage(entry);
            ShowShareDialog(id);
        });
        ec.Listen<GameEvents.ShareTryM3Win>(evt =>
        {
            _failCount = evt.failedTimes;
            TryTriggerM3Share(evt.runtimeData);
        });
        ec.Listen<GameEvents.ObtainFurniture>(evt =>
        {
            var entry = ZTableManager.Instance.GetFurnitureByID(evt.furnitureId);
            if (entry != null)
                ShareFurniture(entry);
        });
        ec.Listen<GameEvents.ObtainFurnitureGroup>(evt =>
        {
            var entry = ZTableManager.Instance.GetFurnitureGroupByID(evt.furnitureGroupId);
            if (entry != null)
                ShareFurnitureGroup(entry);
        });
        ec.Listen<GameEvents.SharePhoto>(evt =>
        {
            if (_shareTex != null)
            {
                _message = null;
                _shareKey = null;
                ShowShareDialog(_roomPhotoShareId, _shareTex);
            }
        });
        ec.Listen<SDKManagerEvents.SDKManagerCB>(evt =>
        {
            // Only native-share completion callbacks are handled here. All other SDK callbacks are
            // ignored.
            if (evt.cbType != SDKManagerEvents.CBType.ElsaDex_NativeShareDone)
                return;
            bool isSuccess;
            string payload;
            if (string.IsNullOrEmpty(evt.cbStr))
            {
                isSuccess = false;
                payload = string.Empty;
            }
            else
            {
                // The first character '0' means success, and the payload starts after a
                // two-character prefix. For example, "0:abc" gives success with payload "abc". A
                // null or empty string counts as failure with an empty payload.
                isSuccess = evt.cbStr[0] == '0';
                payload = evt.cbStr.Substring(2);
            }
            ec.Send(GameEvents.ShareCompleted.Create(_curShareId, isSuccess, payload));
        });
    }
    private void CreateCaptureRoot(int width, int height)
    {
        // Every object created here is placed on this layer, and the camera culls everything else.
        // This way, only the capture canvas and whatever is reparented under it get rendered.
        int layer = LayerMask.NameToLayer("CaptureImage");

        //create root
        var captureRoot = new GameObject("CaptureRoot");

        //create camera
        var camGo = new GameObject("CaptureCamera");
        camGo.transform.SetParent(captureRoot.transform, false);
        camGo.layer = layer;
        var cam = camGo.AddComponent<Camera>();
        cam.cullingMask = 1 << layer;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.orthographic = true;
        // Half the requested height, so the orthographic view spans height units vertically.
        cam.orthographicSize = height * 0.5f;

        //create canvas
        var canvasGo = new GameObject("CaptureCanvas");
        canvasGo.transform.SetParent(captureRoot.transform, false);
        canvasGo.layer = layer;
        var	canvas = canvasGo.AddComponent<Canvas>();
        var canvasRt = canvasGo.GetComponent<RectTransform>();
        // The canvas size comes from the first capture's width and height. Later captures reuse
        // this root even when they ask for another size.
        canvasRt.sizeDelta = new Vector2(width, height);
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = cam;
        _camera = cam;
        _captureRoot = captureRoot;
        _canvas = canvas;
        //Add CanvasScaler
        CanvasScaler cs = canvasGo.AddComponent<CanvasScaler>();
        cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize; //UI缩放模式
        cs.referenceResolution = new Vector2(1364f, 768f); //参考分辨率为1364*768
        cs.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand; //匹配模式
        //hide it first.
        _captureRoot.SetActive(false);
    }

    private string SaveToImage(string fileName, RenderTexture rt)
    {
        var data = ToJpg(rt);
        if (fileName == null)
        {
            fileName = "capture.jpg";
        }
        // The file always goes directly under persistentDataPath, and a file with the same name is
        // overwritten. A null name becomes "capture.jpg".
        var path = Application.persistentDataPath + "/" + fileName;
        ZFileUtil.SaveFile(path, data);
        return path;
    }

    private byte[] ToJpg(RenderTexture rt, bool destroy = true)
    {
        // Reads the render texture back to the CPU through RenderTexture.active, which is cleared
        // again before encoding. RGB24 drops alpha, which JPG cannot store anyway.
        var tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        RenderTexture.active = null;
        tex.Apply();
        var data = tex.EncodeToJPG();
        if (destroy)
            GameObject.Destroy(tex);
        else
            _shareTex = tex;
        return data;
    }

    private void CaptureImage(string fileName, Action<string> onSaveDone, bool needAdjustRoomUis, int width, int height, bool isShare)
    {
        var rt = RenderTexture.GetTemporary(width, height);
        Transform roomParent = null;
        Transform roomOldParent = null;
        ZRoomView roomView = null;
        // Answered synchronously by whoever owns the room root. If nobody answers, roomParent
        // stays null and an empty canvas is captured.
        GetEventComp().Send(GameEvents.QueryRoomRootNode.Create(parent => roomParent = parent));
        if (_captureRoot == null)
            CreateCaptureRoot(width, height);
        if (roomParent != null)
        {
            roomView = GameUtils.FindChildTypeRecursive<ZRoomView>(roomParent);
            if (roomView != null) {
                if (needAdjustRoomUis) {
                    roomView.HideAllUIs();
                }
            }
            roomOldParent = roomParent.parent;
            // Temporarily moves the live room hierarchy under the capture canvas so the capture
            // camera sees it. Its original parent is kept so it can be restored afterwards.
            roomParent.SetParent(_canvas.transform, false);
            float ratio = 1.7760416f;
            // The room is only upscaled for IMAGE_WIDTH captures on screens narrower than the
            // ratio. For example, a 1024x768 screen gives 768*1.7760416/1024, about 1.33.
            if (Screen.width < Screen.height * ratio && width == IMAGE_WIDTH)
            {
                float adjustScaleRatio = Screen.height * ratio / Screen.width;
                roomParent.transform.localScale = new Vector3(adjustScaleRatio, adjustScaleRatio, 1);
            }
        }
        _captureRoot.SetActive(true);
        _camera.targetTexture = rt;
        // Renders once into the temporary texture while the root is active, then detaches the
        // target and hides the root again.
        _camera.Render();
        _camera.targetTexture = null;
        _captureRoot.SetActive(false);

        if (roomParent != null)
        {
            if (roomView != null) {
                if (needAdjustRoomUis) {
                    roomView.UpdateAllUIs();
                }
            }
            // Restores the room to its old parent as the first child and resets the scale to 1.
            // This runs whether or not it was scaled.
            roomParent.SetParent(roomOldParent, false);
            roomParent.SetAsFirstSibling();
            roomParent.transform.localScale = new Vector3(1, 1, 1);
        }

        if (isShare)
        {
            var data = ToJpg(rt, false);
            UploadToServer(data);            
        }
        else
        {
            var path = SaveToImage(fileName, rt);
            if (onSaveDone != null)
                onSaveDone(path);
        }
        // The temporary texture is released only after it has been read back. ToJpg and
        // SaveToImage both read it before this point.
        RenderTexture.ReleaseTemporary(rt);
    }

    private void UploadToServer(byte[] data)
    {
        var room = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom;
        var hash = room.ToJson().ToString().GetHashCode();
        // Builds the share image file name from the config's ShareResourceVersion, "sharepic" and
        // a hash of the current room's JSON. GetUrl later passes this name as the image argument.
        _shareTexName = ZTableManager.Instance.GetGameConfigByID(1).ShareResourceVersion.ToString() + "sharepic" + hash.ToString() + ".jpg";
    }

    private void ShareNormal(string id)
    {
        _message = null;
        _shareKey = null;
        ShowShareDialog(id);
    }

    /// <summary>
    /// Opens the first unlocked "get_group_furniture" entry whose Param equals the group id, with
    /// the group's translated title inserted into the text. If nothing matches, no dialog opens.
    /// </summary>
    private void ShareFurnitureGroup(ZTableFurnitureGroup.Entry groupEntry)
    {
        var entries = ZTableManager.Instance.GetShare().entries;
        foreach (var entry in entries)
        {
            if (IsShareUnlocked(entry) && entry.Id.StartsWith("get_group_furniture") && entry.Param == groupEntry.Id)
            {
                var grName = Singleton<ZLocalizationManager>.Instance.Translate(groupEntry.Title);
                _message = Singleton<ZLocalizationManager>.Instance.Translate<string>(entry.Desc, grName);
                ShowShareDialog(entry.Id);
                break;
            }
        }
    }
    

    /// <summary>
    /// Works like the group path, but for "get_furniture" entries. The translated furniture title
    /// also becomes the URL key.
    /// </summary>
    private void ShareFurniture(ZTableFurniture.Entry furnitureEntry)
    {
        var entries = ZTableManager.Instance.GetShare().entries;
        foreach (var entry in entries)
        {
            if (IsShareUnlocked(entry) && entry.Id.StartsWith("get_furniture") && entry.Param == furnitureEntry.Id)
            {
                var title = Singleton<ZLocalizationManager>.Instance.Translate(furnitureEntry.Title);
                _message = Singleton<ZLocalizationManager>.Instance.Translate<string>(entry.Desc, title);
                _shareKey = title;
                ShowShareDialog(entry.Id);
                break;
            }
        }
    }

    private string GetUrl(string id)
    {
        var lang = Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower();
        // Base link of share URL, version, app id and lowercase language, joined by slashes.
        var url = string.Format("{0}/{1}/{2}/{3}", ZTableGameShareConfig.SHARE_URL, ZTableGameShareConfig.VERSION, ZTableGameShareConfig.APP_ID, lang);
        bool hasArgs = false;

        if (id == _roomPhotoShareId)
        {
            url += hasArgs ? "&" : "?";
            url += "image=" + _shareTexName;
            hasArgs = true;
        }

        if (_shareKey != null)
        {
            url += hasArgs ? "&" : "?";
            // Spaces become underscores. For example, the key "Red Sofa" is added as
            // "?key=Red_Sofa", or as "&key=Red_Sofa" after an image argument.
            url += "key=" + _shareKey.Replace(' ', '_');
        }
        Debug.LogFormat("share url {0}", url);
        return url;
    }

    /// <summary>
    /// Expects _message and _shareKey to be set already. Passing a texture replaces the table
    /// background image.
    /// </summary>
    private void ShowShareDialog(string id, Texture2D texture=null)
    {
        var entry = ZTableManager.Instance.GetShareByID(id);
        _curShareId = id;
        GenFinalResult(texture, entry);
        var message = _message ?? Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc);
        var url = GetUrl(id);
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Share_Dialog") as ZMainShareDialog;
        // The share button callback reads _finalRt when it is clicked. It saves it as
        // "share_<id>.jpg", passes it to NativeShare with the message and URL, and then sends the
        // analytics event.
        dialog.Init(message, _finalRt, () =>
        {
            var imagePath = SaveToImage("share_" + id + ".jpg", _finalRt);
            ZPlatformUtils.Instance.NativeShare(Application.productName, message, url, imagePath);
            GetEventComp().Send(GameEvents.ZGB_SendShareSendBi.Create(id));
        });
    }

    private bool TryTriggerM3Share(TaldaVel.ZEraseRuntimeData runtimeData)
    {
        var entries = ZTableManager.Instance.GetShare().entries;
        // Sorts the entries list in place by ascending Order. The first entry whose check passes
        // opens the dialog, and no other entry is tried.
        entries.Sort((x, y) => x.Order - y.Order);

        foreach (var entry in entries)
        {
            if (TryTriggerM3ShareByEntry(entry, runtimeData))
            {
                ShowShareDialog(entry.Id);
                return true;
            }
        }
        return false;
    }

    private bool TryTriggerM3ShareByEntry(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        if (!IsShareUnlocked(entry))
            return false;

        // Cleared before every entry's check, so a key is only left set by the entry that actually
        // triggers. Ids without a case return false.
        _shareKey = null;
        switch (entry.Id)
        {
            case "m3_win_constant":
                return TryTriggerM3WinConstant(entry, runtimeData);

            case "m3_win_challenge_times":
                return TryTriggerM3WinChallengeTimes (entry, runtimeData);

            case "m3_win_few_steps":
                return TryTriggerM3WinFewSteps(entry, runtimeData);

            case "m3_win_cost_gems":
                return TryTriggerM3CostGems(entry, runtimeData);
        }

        return false;
    }
    private string GetWinContantMessage(ZTableShare.Entry entry)
    {
        var userData = Singleton<ZGameRuntime>.Instance.userData;
        var m3WinCount = userData.m3UserData.GetWinCount();
        // Also sets the URL key to the win count. This covers both the automatic trigger and the
        // ShareM3WinConstant button path.
        _shareKey = m3WinCount.ToString();
        return Singleton<ZLocalizationManager>.Instance.Translate<int>(entry.Desc, m3WinCount);
    }
    private bool TryTriggerM3WinConstant(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        var userData = Singleton<ZGameRuntime>.Instance.userData;
        var m3WinCount = userData.m3UserData.GetWinCount();
        // Once the win count has passed Param, the share stays reachable through a button event
        // instead of a dialog. The dialog only fires when the count equals Param exactly.
        if (m3WinCount > entry.Param)
        {
            GetEventComp().Send(GameEvents.ShareShowM3WinConstantButton.Create());
            return false;
        }

        if (m3WinCount != entry.Param)
            return false;

        var ts = ZTimeUtils.UtcDateTimeToTimeStamp(DateTime.Now);
        var shareConstantCd = ZTableManager.Instance.GetGameConfigByID(1).ShareWinConstantCd;
        // Cooldown check. For example, with last 1000 and cd 3600, a timestamp of 2000 is rejected
        // because 2000 < 4600. The stored time is updated only when the share fires.
        if (ts < userData.shareData.lastWinShareTime + shareConstantCd)
        {
            return false;
        }

        userData.shareData.lastWinShareTime = ts;
        _message = GetWinContantMessage(entry);
        return true;
    }

    private bool TryTriggerM3WinChallengeTimes(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // _failCount comes from the latest ShareTryM3Win event. The entry fires when it is at
        // least Param, and the count fills both the text and the key.
        if (_failCount >= entry.Param)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate<int>(entry.Desc, _failCount);
            _shareKey = _failCount.ToString();
            return true;
        }
        return false;
    }

    private bool TryTriggerM3WinFewSteps(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // Coin goals never qualify. Otherwise the entry fires when the moves left at success are
        // at most Param.
        if(!runtimeData.goal.IsCoinGoal && runtimeData.successMoveLeft <= entry.Param)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate<int>(entry.Desc, runtimeData.successMoveLeft);
            _shareKey = runtimeData.successMoveLeft.ToString();
            return true;
        }
        return false;
    }

    private bool TryTriggerM3CostGems(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // Fires when the level's gem cost is at least Param.
        if (runtimeData.gemCost >= entry.Param)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate<int>(entry.Desc, runtimeData.gemCost);
            _shareKey = runtimeData.gemCost.ToString();
            return true;
        }
        return false;
    }

    private string GetImagePath(string file)
    {
        // Strips everything from the last '.' onwards and prefixes "Share/". For example,
        // "bg/room.png" becomes "Share/bg/room".
        var index = file.LastIndexOf('.');
        if (index >= 0)
        {
            file = file.Substring(0, index);
        }
        return "Share/" + file;
    }

    private void DrawTexture(Texture2D tex, float x, float y, float scale)
    {
        var width = tex.width * scale;
        var height = tex.height * scale;
        // Draws the texture centred on (x, y) at the given scale. For example, a 200x100 texture
        // at scale 0.5 and (600, 315) fills the rect (550, 290, 100, 50).
        Graphics.DrawTexture(new Rect(x - width / 2, y - height / 2, width, height), tex);
    }

    private void GenFinalResult(Texture2D bgTexture, ZTableShare.Entry entry)
    {
        if (bgTexture == null)
            bgTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(GetImagePath("bg/" + entry.Image));

        var lang = Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower();

        string frResPath;  
        // Furniture entries use a language-independent foreground. All other entries append
        // "_<lang>" to the foreground name.
        if (entry.Id.Contains("furniture"))
        {
            frResPath = GetImagePath("fg/" + entry.FrRes);
        }
        else
        {
            frResPath = GetImagePath("fg/" + entry.FrRes + "_" + lang);//带语言
        }

        var frResTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(frResPath);
        var logoTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(GetImagePath("fg/logo_" + lang));//带语言
        // Falls back to the English logo when no logo exists for the current language.
        if (logoTexture == null)
            logoTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(GetImagePath("fg/logo_en"));

        if (_finalRt == null)
        {
            _finalRt = new RenderTexture(IMAGE_WIDTH, IMAGE_HEIGHT, 0);
        }
        RenderTexture.active = _finalRt;
        GL.PushMatrix();
        // Pixel coordinates with the origin at the top left, where y grows downwards across the
        // IMAGE_WIDTH by IMAGE_HEIGHT canvas.
        GL.LoadPixelMatrix(0, IMAGE_WIDTH, IMAGE_HEIGHT, 0);
        GL.Clear(true, true, Color.red);
        if (bgTexture != null)
            DrawTexture(bgTexture, bgTexture.width / 2, bgTexture.height / 2, 1f);
        if(logoTexture != null)
            DrawTexture(logoTexture, entry.LogoX, entry.LogoY, entry.LogoSizeRatio);
        if (frResTexture != null)
            DrawTexture(frResTexture, entry.FrResX, entry.FrResY, entry.FrResSizeRatio);
        GL.PopMatrix();
        RenderTexture.active = null;
    }

    private bool IsShareUnlocked(ZTableShare.Entry entry)
    {
        var curLv = Singleton<ZGameRuntime>.Instance.userData.GetLevel();
        // An entry is usable once the player's level reaches UnlockLevel, inclusive.
        return curLv >= entry.UnlockLevel;
    }

}
