/*
 * Confirmation dialog for leaving the game: showing it reports an exit point to the ad interface,
 * confirming quits, and cancel or back plays a click and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGamePanel :PanelBase
{
    public override void ShowPanel()
    {
        base.ShowPanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.Exit, null);
    }
    public void SureOnClick()
    {
        Application.Quit();
    }
    public void CancleOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.QuitGamePanel);
        
    }

    public override void Back()
    {
        base.Back();
        CancleOnClick();
    }

}
