/*
 * One row of a ranking list. Callers push a player's name, head icon, rank, dan, score, energy and
 * crystal values into the row's UI elements. Rows may be reused, so each setter overwrites or
 * toggles only what it owns.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 人员信息排名项
/// </summary>
public class RankingItem : MonoBehaviour
{
    /// <summary>
    /// 名字文本框
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 名字排名
    /// </summary>
    public Text rankText;
    /// <summary>
    /// 名字排名图片
    /// </summary>
    public Image rankImage;
    /// <summary>
    /// 段位图片
    /// </summary>
    public Image danImage;
    /// <summary>
    /// 得分
    /// </summary>
    public Text scoreText;
    /// <summary>
    /// 能量
    /// </summary>
    public Text energyText;
    /// <summary>
    /// 水晶
    /// </summary>
    public Text crystalText;
    /// <summary>
    /// 头像
    /// </summary>
    public Image iconImage;
    public GameObject bgImage;
    public GameObject playerImage;
    public GameObject underImage;
    public GameObject rewardContent;
    /// <summary>
    /// 设置名字信息
    /// </summary>
    /// <param name="name">名字字符串</param>
    public void SetName(string name)
    {
        nameText.text = name;

    }
    public void SetIcon(int modelId)
    {
        // The sprite name repeats the model index twice because string concatenation runs left to
        // right; an index of 3 gives "rank_head_33".
        int icon_num=Util.GetModelIndex(modelId);
        iconImage.sprite = SpriteManager.Instance.GetSpriteByName("rank_head_" + icon_num + icon_num);
        iconImage.SetNativeSize();
    }
    /// <summary>
    /// 设置排名信息
    /// </summary>
    /// <param name="rank">数字字符串</param>
    public void SetRank(int rank,bool is_current_user)
    {
        // Ranks below 4 show a rank image instead of text, and the image is named by the rank, so
        // rank 2 loads "rank_2".
        if (rank <4)
        {
            rankImage.gameObject.SetActive(true);
            rankText.gameObject.SetActive(false);
            rankImage.sprite = SpriteManager.Instance.GetSpriteByName("rank_" + rank);
            rankImage.SetNativeSize();
        }
        else if(rank> 10000)
        { 
            rankImage.gameObject.SetActive(false);
            rankText.gameObject.SetActive(true);
            // Above 10000 the current user sees "-" instead of the number, while other players
            // still see their rank.
            if(is_current_user)
                rankText.text ="-";
            else
                rankText.text = rank.ToString();
        }
        else
        {
            rankImage.gameObject.SetActive(false);
            rankText.gameObject.SetActive(true);
            rankText.text = rank.ToString();
        }
        // The font size is set after the branch and even when the text is hidden; rank 57 gets 60,
        // 250 gets 40 and 5000 gets 30.
        if (rank < 100)
        {
            rankText.fontSize =60;
        }
        else if (rank < 1000)
        {
            rankText.fontSize = 40;
        }
        else
        {
            rankText.fontSize = 30;
        }
    }
    /// <summary>
    /// 设置分数信息
    /// </summary>
    /// <param name="score">分数字符串</param>
    public void SetScore(string score)
    {
        scoreText.text = score;
    }
    /// <summary>
    /// 设置能量信息
    /// </summary>
    /// <param name="energy">能量字符串</param>
    public void SetEnergy(string energy)
    {
        energyText.text = energy;

    }
    /// <summary>
    /// 设置水晶信息
    /// </summary>
    /// <param name="crystal">水晶字符串</param>
    public void SetCrystal(string crystal)
    {
        crystalText.text = crystal;
    }
    public void SetBgImage(bool is_current_user)
    {
    }
    public void SetReward(bool under_rank)
    {
        // The under image follows the flag both ways, so a reused row loses it when false is
        // passed.
        underImage.SetActive(under_rank);
    }
    public void SetDanImage(int dan)
    {
        // Any dan outside 1 to 5 keeps this default, so dan 7 shows the king icon; for -1 the
        // sprite is still assigned even though the image is hidden.
        string icon_name = "icon_king";
        // A reused row shows its image again for any dan but -1.
        danImage.gameObject.SetActive(dan != -1);
        switch (dan)
        {
            case -1:
                break;
            case 1:
                icon_name = "icon_king";
                break;
            case 2:
                icon_name = "icon_diamonds";
                break;
            case 3:
                icon_name = "icon_gold";
                break;
            case 4:
                icon_name = "icon_silver";
                break;
            case 5:
                icon_name = "icon_bronze";
                break;
        }
        danImage.sprite = SpriteManager.Instance.GetSpriteByName(icon_name);
        danImage.SetNativeSize();
    }
}
