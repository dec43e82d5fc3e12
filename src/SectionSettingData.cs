/// <summary>
/// 赛道和排行榜的设置（SectionSetting.json），只有一行 "1"
/// </summary>
public class SectionSettingData : IJsonData<SectionSettingData>
{
    /// <summary>
    /// Every setting lives in the one row keyed "1", so each GetFloat and GetInt call below reads a
    /// column of that row.
    /// </summary>
    private const string Row = "1";

    /// <summary>
    /// 一组能量石里相邻两个的角度差（度）
    /// </summary>
    public float coinDeltaAngle;
    /// <summary>
    /// 能量石旋转速度（度/秒）
    /// </summary>
    public float coinRotateSpeed;
    /// <summary>
    /// 大球在离主角多远时落下
    /// </summary>
    public float fallDownDistance;
    /// <summary>
    /// 最高分排行榜取的人数
    /// </summary>
    public int topUserCount;
    /// <summary>
    /// 赛季排行榜取的人数
    /// </summary>
    public int seasonUserCount;

    /// <summary>
    /// This field is kept private and is read only through GetMagnetForward, unlike the other
    /// settings, which are public fields.
    /// </summary>
    private float magnetForward;

    public SectionSettingData()
    {
        // Loads the SectionSetting table that the reads below take their values from; every value
        // is fixed once the constructor ends.
        InitData("SectionSetting", false, false);
        coinDeltaAngle = GetFloat(Row, "coinDeltaAngle");
        coinRotateSpeed = GetFloat(Row, "coinRotateSpeed");
        fallDownDistance = GetFloat(Row, "fallDownDistance");
        topUserCount = GetInt(Row, "topUserCount");
        seasonUserCount = GetInt(Row, "seasonUserCount");
        magnetForward = GetFloat(Row, "magnetForward");
    }

    /// <summary>
    /// 被磁铁吸住的能量石飞向主角前方多远
    /// </summary>
    public float GetMagnetForward()
    {
        return magnetForward;
    }
}
