/*
 * Lets the player choose a nickname and registers it with the server: SureOnClick validates the
 * trimmed text, SendCreateRequest posts it with the account and score data, and OnRequestFinished
 * hides the panel whatever the outcome, asking the ranking panel to refresh on success. While the
 * panel is open the back key is disabled.
 */
using MiniJSON;
using PayBuild;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class NickNameSettingPanel : PanelBase {
    public Text nickName;
    public Text userId;
    public Text errorTip;

    private string nickNameStr;

    public override void InitPanel() {
        base.InitPanel();
        // Takes 12 characters starting at index 10 of the password, so the password must be at
        // least 22 characters long or Substring throws.
        userId.text = "u" + SingletonBase<NetworkHelper>.Instance.GetUserPassword().Substring(10, 12);
        errorTip.text = string.Empty;
        errorTip.gameObject.SetActive(true);
    }

    public override void ShowPanel() {
        base.ShowPanel();
        UIManager.Instance.isCanBack = false;
    }

    public override void HidePanel() {
        base.HidePanel();
        UIManager.Instance.isCanBack = true;
    }

    public void SureOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        errorTip.text = string.Empty;
        nickNameStr = nickName.text;
        nickNameStr = nickNameStr.Trim();
        // Checks run in order (empty, length, allowed characters, sensitive words), and the first
        // one that fails writes its message and stops.
        if(string.IsNullOrEmpty(nickNameStr)) {
            errorTip.text = "昵称不能为空！";
            return;
        }
        // Length counts UTF-16 chars, so a seven-character Chinese name passes and an eight-letter
        // name fails.
        if(nickNameStr.Length > 7) {
            errorTip.text = "亲，昵称太长了！";
            return;
        }
        // Allows only ASCII letters, digits and CJK characters in U+4E00–U+9FBB, so inner spaces
        // or punctuation fail; Trim removed only leading and trailing whitespace.
        string pattern = "^[A-Za-z0-9\u4e00-\u9fbb]+$";
        Regex regex = new Regex(pattern);
        if(!regex.IsMatch(nickNameStr)) {
            errorTip.text = "昵称包含非法字符！";
            return;
        }
        if(BleakWordData.GetInstance().IsIllegal(nickNameStr)) {
            errorTip.text = "昵称包含敏感词！";
            return;
        }
        SendCreateRequest();
    }

    private void SendCreateRequest() {
        //check network first
        if(!SingletonBase<NetworkHelper>.Instance.IsNetworkReachabe()) {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        WaitForPanel.Instance.ShowPanel();
        int mosterIndex = SingletonBase<PlayerData>.Instance.GetSelectedModel();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("uid", SingletonBase<NetworkHelper>.Instance.GetUserId());
        data.Add("userpw", SingletonBase<NetworkHelper>.Instance.GetUserPassword());
        data.Add("avatar", mosterIndex.ToString());
        data.Add("nickname", nickNameStr);
        data.Add("score", SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord().ToString());
        data.Add("platform", SingletonBase<NetworkHelper>.Instance.GetPlatform());
        SingletonBase<NetworkHelper>.Instance.SendRequest(SingletonBase<NetworkHelper>.Instance.CreateUrl, BestHTTP.HTTPMethods.Post, OnRequestFinished, data);
    }

    private void OnRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response) {
        // The wait panel is hidden before parsing, so a failure below cannot leave it on screen.
        WaitForPanel.Instance.HidePanel();
        // A null response, a missing "result" key or bad JSON throws here and leads to the
        // maintenance toast.
        try {
            if(response.StatusCode == 200) {
                Dictionary<string, object> dict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;
                if(dict["result"].ToString().Equals("success")) {
                    RankingPanel.Instance.SendUpdateRequest();
                }
            } else {
                Debug.Log("Error create user");
            }
        } catch(Exception) {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
        // The panel closes on every outcome, including a non-200 status and exceptions.
        UIManager.Instance.HidePanel(PanelType.NickNameSettingPanel);
    }
}
