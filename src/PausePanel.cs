/*
 * Pauses the running game and shows the current task: ShowPanel pauses the game, fills the task
 * icon, description, rewards and progress, resets player input and sends the pause-start ad point,
 * and HidePanel undoes this with resume, another input reset and the pause-end point. The confirm
 * button ends the run and opens the score screen; cancel and back just hide the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : PanelBase {
    public GameObject taskDetailObj;
    public GameObject quitObj;
    public GameObject rightObj;
    public GameObject goSureBtn;
    public GameObject goCancelBtn;
    public Image taskIcon;
    public Image[] rewardIconArray;
    public Text taskDesc;
    public Text taskLeftTimeText;
    public Text taskDetailProgressText;
    public Text[] rewardTextArray;

    private int costKeyCount;

    public override void InitPanel() {
        base.InitPanel();
        // Both buttons share OnClickButton, which tells them apart by the GameObject passed in.
        EventTriggerListener.Get(goSureBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCancelBtn).onClick = OnClickButton;
    }

    private void SetTaskDetail() {
        taskIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TaskData>.Instance.GetTaskIcon(SingletonBase<TaskManager>.Instance.CurrentTaskId));
        string desc = SingletonBase<TaskData>.Instance.GetDesc(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        string count = SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount().ToString();
        // The task text holds a literal backslash-n pair that becomes a real line break, and every
        // capital X becomes the target count.
        desc = desc.Replace("\\n", "\n");
        desc = desc.Replace("X", count);
        taskDesc.text = desc;
        int[] awardCountArray = SingletonBase<TaskData>.Instance.GetAwardCount(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        int[] awardTypeArray = SingletonBase<TaskData>.Instance.GetAwardType(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        int len = awardCountArray.Length;
        // Loops over the UI slots, not the awards: e.g. three slots and two awards fill slots 0
        // and 1 and hide slot 2; awardTypeArray must be at least as long as awardCountArray.
        for(int i = 0; i < rewardTextArray.Length; i++) {
            if(i < len) {
                rewardTextArray[i].text = awardCountArray[i].ToString();
                rewardIconArray[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(awardTypeArray[i]));
                rewardIconArray[i].transform.parent.gameObject.SetActive(true);
            } else {
                rewardTextArray[i].transform.parent.gameObject.SetActive(false);
            }
        }
        if(!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState()) {
            rightObj.SetActive(false);
            taskDetailProgressText.gameObject.SetActive(true);
            // Shows completed/target, e.g. "3/10", only while the task is unfinished; a finished
            // task shows rightObj instead.
            taskDetailProgressText.text = SingletonBase<GameData>.Instance.GetCurrentTaskCompleteCount() + "/" + count;
        } else {
            rightObj.SetActive(true);
            taskDetailProgressText.gameObject.SetActive(false);
        }
    }

    public override void ShowPanel() {
        base.ShowPanel();
        GameController.Instance.Pause();
        SetTaskDetail();
        PlayerController.Instance.playerInputController.ResetInput();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.PauseStart, null);
    }

    public override void HidePanel() {
        base.HidePanel();
        GameController.Instance.Resume();
        PlayerController.Instance.playerInputController.ResetInput();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.PauseEnd, null);
    }

    public override void Back() {
        base.Back();
        // Back hides the panel through UIManager, just as the cancel button does.
        UIManager.Instance.HidePanel(PanelType.PausePanel);
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void OnClickButton(GameObject go) {
        if(go == goSureBtn) {
            GameController.Instance.GameEnd();
            UIManager.Instance.HidePanel(PanelType.PausePanel);
            UIManager.Instance.HidePanel(PanelType.GameUIPanel);
            UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Quit, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        } else if(go == goCancelBtn) {
            UIManager.Instance.HidePanel(PanelType.PausePanel);
        }
        // The click sound plays for any GameObject passed in, even one that matches neither
        // button.
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }
}
